/// <summary>
/// Runs one call into another type when the class is first initialized.
/// </summary>
internal class StartupHook
{
	static StartupHook()
	{
		lCDAsW5mfE1qB1o2W5.nLvrU8AQJDKRRZAB7e.EtU8Qi9mp8();
	}
}
