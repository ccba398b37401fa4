using System.Threading.Tasks;

namespace GalraLio.MyGym.Logic.Core.Structures
{
	/// <summary>
	/// The outcome of one operation, reported once; Completion yields true on success.
	/// </summary>
	public class Transaction
	{
		private readonly TaskCompletionSource<bool> completion = new TaskCompletionSource<bool>();

		public Task<bool> Completion
		{
			get { return completion.Task; }
		}

		public void CompleteSuccessfuly()
		{
			completion.TrySetResult(true);
		}

		public void CompleteWithError()
		{
			completion.TrySetResult(false);
		}
	}
}
