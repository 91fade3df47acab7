/*
 * Gives global static access to shared managers and scripts; Init creates only the InputManager,
 * and the other fields start unset.
 */
using UnityEngine;

public class Scripts{
	public static MenuScript menuScript = null;	
	public static LevelScript levelScript;
	public static InterfaceScript interfaceScript;
	public static InputManager inputManager;
	public static GlobalAudio audioManager;
	public static MedalsBaseManager medalsManager;
	public static PoolManager poolManager;
	public static InterfacePanel interfacePanel;
	public static TrackManager trackManager;
	
	public static void Init(){
		inputManager = new InputManager();
	}
}
