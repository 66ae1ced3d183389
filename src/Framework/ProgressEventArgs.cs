using System;
using System.Windows.Forms;

namespace Brarira.Framework
{
	/// <summary>
	/// ProgressEventArgs Class is a strongly typed object used to manage 
	/// ProgressEvents propogated between different parts of the system
	/// </summary>
	public class ProgressEventArgs : EventArgs
	{
		/// <summary>
		/// ShowProgress in Progress replaces ProgressBar.Undefined with the secondary bar in dual
		/// display, else with the primary.
		/// </summary>
		private ProgressBar _progressBar;
		/// <summary>
		/// Progress re-applies this maximum on every increment, not only on reset.
		/// </summary>
		private int _maximum;
		private string _statusMessage;
		/// <summary>
		/// Progress.ShowProgress clears this after resetting, so passing the same object again
		/// increments instead of resetting twice.
		/// </summary>
		private bool _isReset;
		/// <summary>
		/// Progress reports cancellation by throwing ActionCancelledException rather than through
		/// this flag.
		/// </summary>
		private bool _isCancelled;

		/// <summary>
		/// Create a ProgressEventArgs with a status message only
		/// </summary>
		/// <param name="statusMessage">Status Message to ProgressDialog</param>
		public ProgressEventArgs(string statusMessage)
		{
			// Maximum stays 0 and Reset stays false, so the bar advances with a maximum of 0.
			_statusMessage = statusMessage;
			_isCancelled = false;
		}

		/// <summary>
		/// Create a ProgressEventArgs with status message, value and reset flag
		/// </summary>
		/// <param name="statusMessage">Status Message to ProgressDialog</param>
		/// <param name="maximum">Max value for the progress bar</param>
		/// <param name="isReset">True to reset the progress bar; false to increment the progress bar</param>
		public ProgressEventArgs(string statusMessage, int maximum, bool isReset)
		{
			_statusMessage = statusMessage;
			_maximum = maximum;
			_isReset = isReset;
			_isCancelled = false;
		}

		/// <summary>
		/// Create a ProgressEventArgs with status message, value, reset flag and the progreeBar to use
		/// </summary>
		/// <param name="statusMessage">Status Message to ProgressDialog</param>
		/// <param name="maximum">Max value for the progress bar</param>
		/// <param name="isReset">True to reset the progress bar; false to increment the progress bar</param>
		/// <param name="progressBar">The progressBar ref to use: Primary or Secondary [if in Dual Display]</param>
		public ProgressEventArgs(string statusMessage, int maximum, bool isReset, ProgressBar progressBar)
		{
			_statusMessage = statusMessage;
			_maximum = maximum;
			_isReset = isReset;
			_isCancelled = false;
			_progressBar = progressBar;
		}

		/// <summary>
		/// Gets the ProgressBar property (if set) for the ProgressEventArgs
		/// </summary>
		public ProgressBar ProgressBar
		{
			get { return _progressBar; }
		}

		/// <summary>
		/// Gets or sets the Maximum value for the ProgressEventArgs
		/// </summary>
		public int Maximum
		{
			get { return _maximum; }
			set { _maximum = value; }
		}

		/// <summary>
		/// Gets or sets the StatusMessage for the ProgressEventArgs
		/// </summary>
		public string StatusMessage
		{
			get { return _statusMessage; }
			set { _statusMessage = value; }
		}

		/// <summary>
		/// Gets or Sets wether to reset the ProgressBar Value for the ProgressEventArgs
		/// </summary>
		public bool Reset
		{
			get { return _isReset; }
			set { _isReset = value; }
		}

		/// <summary>
		/// Gets or sets wether the ProgressBar.Show[] process was cancelled
		/// </summary>
		public bool Cancel
		{
			get { return _isCancelled; }
			set { _isCancelled = value; }
		}
	}
}
