namespace Fennelia.Utilities
{
	/// <summary>
	/// Standardizes the async response of an async operation.
	/// </summary>
	public struct AsyncResponse
	{
		public bool Success;
		public string Message;

		/// <summary>
		/// Message defaults to empty, so a bare success or failure carries no text.
		/// </summary>
		public AsyncResponse(bool success, string message = "")
		{
			Success = success;
			Message = message;
		}
	}

	/// <summary>
	/// Returns the async response of an async operation.
	/// </summary>
	public struct AsyncResponse<T>
	{
		public bool Success;
		public T Value;
		public string Message;

		/// <summary>
		/// Value is stored as given, whether or not Success is set.
		/// </summary>
		public AsyncResponse(bool success, T value, string message = "")
		{
			Success = success;
			Value = value;
			Message = message;
		}
	}
}
