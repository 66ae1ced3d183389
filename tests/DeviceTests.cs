/*
 * Tests device helpers on the CE Program: the Bluetooth radio mode, the owner name read from the
 * registry, and DPI scaling of sizes.
 */
using System;
using System.Drawing;
using Brarira.Framework;
using Xunit;
using Program = Brarira.Framework.CE.Program;

namespace Brarira.Tests
{
	public class DeviceTests
	{
		[Fact]
		public void BluetoothModeIsSetAndAnInvalidModeRefused()
		{
			Program.BluetoothMode = BluetoothRadioMode.Discoverable;
			Assert.Equal(BluetoothRadioMode.Discoverable, Program.BluetoothMode);
			// An invalid mode throws with the error code in the message and leaves the earlier
			// mode set.
			Assert.Equal("Error setting Bluetooth mode: 87", Assert.Throws<ApplicationException>(
				() => Program.BluetoothMode = (BluetoothRadioMode)3).Message);
			Assert.Equal(BluetoothRadioMode.Discoverable, Program.BluetoothMode);
			Program.BluetoothMode = BluetoothRadioMode.PowerOff;
			Assert.Equal(BluetoothRadioMode.PowerOff, Program.BluetoothMode);
		}

		[Fact]
		public void OwnerNameIsReadFromTheRegistryUpToItsNul()
		{
			using (new Owner(" Jane Doe \0old"))
				Assert.Equal("Jane Doe", Program.DeviceOwnerName);
		}

		[Fact]
		public void AutoScaleSizeScalesFrom96Dpi()
		{
			// At 192 dpi, twice 96, a size of 100 by 75 doubles to 200 by 150.
			Assert.Equal(new Size(200, 150),
				Program.AutoScaleSize(new SizeF(192f, 192f), new Size(100, 75)));
			Assert.Equal(new Size(100, 75),
				Program.AutoScaleSize(new SizeF(96f, 96f), new Size(100, 75)));
		}
	}
}
