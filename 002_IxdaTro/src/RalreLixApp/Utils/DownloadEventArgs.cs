/*
 * Event arguments carrying one flag, set through the constructor, that tells handlers whether a
 * file was saved.
 */
using System;

namespace RalreLixApp.Utils
{
	public class DownloadEventArgs : EventArgs
	{
		public bool FileSaved;

		public DownloadEventArgs(bool fileSaved)
		{
			FileSaved = fileSaved;
		}
	}
}
