using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace WinFormM
{
	public class ThumbnailControllerEventArgs : EventArgs
	{
		private string m_strImageFilename;

		public ThumbnailControllerEventArgs(string strImageFilename)
		{
			m_strImageFilename = strImageFilename;
		}

		/// <summary>
		/// Path of the file added or failed; null for OnStart and OnEnd.
		/// </summary>
		public string ImageFilename
		{
			get { return m_strImageFilename; }
		}
	}

	/// <summary>
	/// Loads the thumbnail window's files and folders on one worker thread, the jobs in the order
	/// they were given and a folder's files sorted by name. Each job raises OnStart, then OnAdd for
	/// every image file (OnFail for every other file or when adding throws), then OnEnd. OnFail is
	/// raised on the window's thread. CancelScanning fails the rest of the queued jobs; it is
	/// reset when a job is given while none is waiting or running.
	/// </summary>
	public class ThumbnailController
	{
		public delegate void MessageHandler(object sender, string strMessage, bool bError, int nLabel, params bool[] bNonRemovable);
		public delegate void ProgressBar(object sender, bool bMarquee, int nPercent);
		public delegate void WaitCursor(bool bWait);
		public delegate void ThumbnailControllerEventHandler(object sender, ThumbnailControllerEventArgs e);

		public event ThumbnailControllerEventHandler OnStart;
		public event ThumbnailControllerEventHandler OnAdd;
		public event ThumbnailControllerEventHandler OnFail;
		public event ThumbnailControllerEventHandler OnEnd;

		private MdiChild2 m_cMdiChild2;
		private MessageHandler m_OnMessage;
		private readonly System.Collections.Generic.Queue<string[]> m_Jobs = new System.Collections.Generic.Queue<string[]>();
		private bool m_bRunning;
		private volatile bool m_bCancelScanning;

		public ThumbnailController(MdiParent cMdiParent, MdiChild2 cMdiChild2, MessageHandler onMessage, ProgressBar onProgress, WaitCursor onCursor)
		{
			m_cMdiChild2 = cMdiChild2;
			m_OnMessage = onMessage;
		}

		public bool CancelScanning
		{
			get { return m_bCancelScanning; }
			set { m_bCancelScanning = value; }
		}

		public void AddFile(string strFilename)
		{
			Start(new string[] { strFilename });
		}

		/// <summary>
		/// Every file of the folder, and of its sub-folders when the options say so.
		/// </summary>
		public void AddFolder(string strFolder)
		{
			Start(Files(strFolder).ToArray());
		}

		private System.Collections.Generic.List<string> Files(string strFolder)
		{
			System.Collections.Generic.List<string> files = new System.Collections.Generic.List<string>(Directory.GetFiles(strFolder));
			files.Sort(StringComparer.OrdinalIgnoreCase);
			if (Options.Options.IncludeSubFolder())
			{
				string[] subs = Directory.GetDirectories(strFolder);
				Array.Sort(subs, StringComparer.OrdinalIgnoreCase);
				foreach (string strSub in subs)
				{
					files.AddRange(Files(strSub));
				}
			}
			return files;
		}

		private void Start(string[] files)
		{
			lock (m_Jobs)
			{
				m_Jobs.Enqueue(files);
				if (m_bRunning)
				{
					return;
				}
				m_bRunning = true;
				m_bCancelScanning = false;
			}
			Thread t = new Thread(Run);
			t.IsBackground = true;
			t.SetApartmentState(ApartmentState.STA);
			t.Start();
		}

		private void Run()
		{
			while (true)
			{
				string[] files;
				lock (m_Jobs)
				{
					if (m_Jobs.Count == 0)
					{
						m_bRunning = false;
						return;
					}
					files = m_Jobs.Dequeue();
				}
				Raise(OnStart, null);
				foreach (string strFile in files)
				{
					if (m_bCancelScanning)
					{
						Fail(strFile);
						continue;
					}
					if (!IsImageFile(strFile))
					{
						Fail(strFile);
						continue;
					}
					try
					{
						Raise(OnAdd, strFile);
					}
					catch (Exception ex)
					{
						if (m_OnMessage != null) OnUI(delegate { m_OnMessage(this, ex.Message, true, 0); });
						Fail(strFile);
					}
				}
				Raise(OnEnd, null);
			}
		}

		private void Fail(string strFile)
		{
			OnUI(delegate { Raise(OnFail, strFile); });
		}

		private void OnUI(MethodInvoker d)
		{
			if (m_cMdiChild2.IsHandleCreated && m_cMdiChild2.InvokeRequired)
			{
				m_cMdiChild2.Invoke(d);
			}
			else
			{
				d();
			}
		}

		private void Raise(ThumbnailControllerEventHandler handler, string strFile)
		{
			if (handler != null)
			{
				handler(this, new ThumbnailControllerEventArgs(strFile));
			}
		}

		/// <summary>
		/// True when the extension is one of the open dialog's image, PCX or PDF patterns.
		/// </summary>
		internal static bool IsImageFile(string strFile)
		{
			string strFilter = GdiPlusLib.Gdip.imgExtensionsOpen + Resourcen.strFileDialogFilterPcx + Resourcen.strFileDialogFilterPdf;
			string[] parts = strFilter.Split('|');
			string strExt = "*" + Path.GetExtension(strFile).ToLower();
			for (int i = 1; i < parts.Length; i += 2)
			{
				foreach (string strPattern in parts[i].Split(';'))
				{
					if (strPattern.ToLower() == strExt) return true;
				}
			}
			return false;
		}
	}
}
