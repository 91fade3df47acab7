// The menu script type Scripts.menuScript is declared with; nothing uses its members.
public class MenuScript
{
}
