// Stand-in for NGUI's UISpriteData: one sprite of an atlas, by name and size.
public class UISpriteData
{
	public string name = string.Empty;
	public int width;
	public int height;
}
