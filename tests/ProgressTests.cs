/*
 * Tests the Progress dialog. It covers the Start event, how ShowProgress sets and steps the bars
 * found by control name, cancelling, and how a primary step empties the secondary bar.
 */
using System.Threading;
using System.Windows.Forms;
using Brarira.Framework;
using Brarira.Framework.Forms;
using Xunit;
using ProgressBar = Brarira.Framework.ProgressBar;

namespace Brarira.Tests
{
	public class ProgressTests
	{
		static System.Windows.Forms.ProgressBar Bar(Progress progress, int number)
		{
			return (System.Windows.Forms.ProgressBar)progress.Controls["pbProgress" + number];
		}

		[Fact]
		public void StartIsRaisedOnceShownAndShowProgressSetsThenAdvancesTheBar()
		{
			Progress progress = new Progress();
			int starts = 0, maximum = 0, afterReset = -1, afterSteps = -1;
			bool resetCleared = false;
			progress.Start += delegate
			{
				starts++;
				ProgressEventArgs e = new ProgressEventArgs("Rows", 5, true);
				// The first call, with Reset set, puts bar 2 at 0 of 5 and clears e.Reset, so the
				// next two calls each step it, ending at 2.
				progress.ShowProgress(e);
				afterReset = Bar(progress, 2).Value;
				maximum = Bar(progress, 2).Maximum;
				resetCleared = !e.Reset;
				progress.ShowProgress(e);
				progress.ShowProgress(e);
				afterSteps = Bar(progress, 2).Value;
			};
			progress.Show("Walking", true);
			// Messages are pumped for about a second so that Start gets raised after the dialog is
			// shown.
			for (int i = 0; i < 50; i++)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
			progress.Stop();
			Assert.Equal(1, starts);
			Assert.Equal(5, maximum);
			Assert.Equal(0, afterReset);
			Assert.True(resetCleared);
			Assert.Equal(2, afterSteps);
		}

		[Fact]
		public void CancelEndsTheWorkAtItsNextProgress()
		{
			Progress progress = new Progress();
			progress.Show("Walking", false);
			// Without Reset the call sets the maximum to 3 and still steps, leaving bar 1 at 1.
			progress.ShowProgress(new ProgressEventArgs("Row", 3, false));
			Assert.Equal(1, Bar(progress, 1).Value);
			Assert.Equal(3, Bar(progress, 1).Maximum);
			((Button)progress.Controls["btnCancel"]).PerformClick();
			Assert.True(progress.IsCancelled);
			// After Cancel each progress call throws, which is how work in a Start handler gets
			// stopped.
			Assert.Throws<ActionCancelledException>(
				() => progress.ShowProgress(new ProgressEventArgs("Row")));
			Assert.Throws<ActionCancelledException>(() => progress.Increment("Row"));
			progress.Stop();
		}

		[Fact]
		public void APrimaryStepEmptiesTheSecondaryBar()
		{
			Progress progress = new Progress();
			progress.Show("Walking", true);
			progress.Reset("Rows", 4);
			progress.Increment("Row");
			Assert.Equal(1, Bar(progress, 2).Value);
			progress.Increment("File", 2, ProgressBar.Primary);
			Assert.Equal(0, Bar(progress, 2).Value);
			Assert.Equal(0, Bar(progress, 2).Maximum);
			progress.Stop();
		}
	}
}
