namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Kind of process that the program timer (hmdwind) controls, as its window answers the message
	/// "BMGetControllerType" (<see cref="ProgTimerMessages.GetControllerType"/>: only 1 and 2 are known).
	/// </summary>
	public enum ProgramControllerType
	{
		/// <summary>
		/// The timer runs a client order: its order data, checklist step and attachments are available.
		/// </summary>
		Auftrag = 1,

		/// <summary>
		/// The timer runs a program without an order. // guess: name and meaning of 2 (the callers test only for Auftrag)
		/// </summary>
		Programm = 2
	}
}
