// What Scripts.medalsManager offers: progress towards a medal.
public abstract class MedalsBaseManager
{
	public abstract void UpdateMedal(int aMedal, int anAmount);
}
