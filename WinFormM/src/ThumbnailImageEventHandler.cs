namespace WinFormM
{
	/// <summary>
	/// Tells the thumbnail viewers the chosen thumbnail size.
	/// </summary>
	public delegate void ThumbnailImageEventHandler(object sender, ThumbnailImageEventArgs e);
}
