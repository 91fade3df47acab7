/// <summary>
/// A content bundle a scene needs: its name and the file it loads from.
/// </summary>
public class BundleEntry
{
	public string name;
	public string file;

	public BundleEntry(string aName, string aFile)
	{
		name = aName;
		file = aFile;
	}
}
