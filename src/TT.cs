/// <summary>
/// Text tags: wraps text in NGUI's colour markup.
/// </summary>
public static class TT {

	public static string blue(string text)
	{
		return "[0000FF]" + text + "[-]";
	}
}
