/// <summary>
/// Android keeps the game's bundled files zipped inside its package, to be unzipped on the first play
/// of a version. This build installs them as plain files, so there is nothing to unzip here.
/// </summary>
public static class AndroidFileTransfer
{
	public static void UnZipFileOnAndroid()
	{
	}
}
