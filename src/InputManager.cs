// The input manager Scripts.Init creates; nothing uses its members.
public class InputManager
{
}
