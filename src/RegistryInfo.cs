/*
 * Reads an installation path from the local machine registry and caches it once found.
 */
using Microsoft.Win32;

namespace Vallara
{
    public class RegistryInfo
	{
		private const string regOptiBatch = @"Software\Vallara\Optibatch";
		private const string regPDSGui = @"Software\VallaRa PDS 10";

		public string VallaraIntPath10
		{
			get
			{
				// "0" marks a path not yet looked up; a missing key leaves it that way, so the
				// next call retries.
				if (_vallaraIntPath10 == "0")
				{
					RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\VallaRa Installation");
					if (key != null)
					{
						object appPath = key.GetValue("AppPath");
						key.Close();
						_vallaraIntPath10 = appPath != null ? appPath.ToString() : "";
					}
				}
				return _vallaraIntPath10;
			}
		}
		private string _vallaraIntPath10 = "0";
	}
}
