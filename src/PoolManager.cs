// The pool manager type Scripts.poolManager is declared with; nothing uses its members.
public class PoolManager
{
}
