/*
 * Exercises the dongle library without its native driver. The tests cover the byte-order and
 * padding helpers, the info wrappers that take their type from the items they hold, a struct round
 * trip, and the failure status of driver calls. They also check that each mask's ALL equals the OR
 * of its named bits. Each test builds its own inputs, so no state is shared.
 */
using System;
using System.Linq;
using System.Reflection;
using IxleNex.XLight;
using IxleNex.XLight.Date;
using IxleNex.XLight.TimerAndCounters;
using IxleNex.XNodus;
using Xunit;

namespace Security.Tests
{
	/// <summary>
	/// The dongle library: its managed conversions and models, and how it fails without the native
	/// driver (no driver exists on these machines, so every driver call ends in -99).
	/// </summary>
	public class LibraryTests
	{
		[Fact]
		public void UtilsConvertLittleEndianAndPadStrings()
		{
			byte[] b = new byte[8];
			// Little-endian order puts the low byte first: 0x11223344 written at offset 4 leaves
			// bytes 4 to 7 as 44 33 22 11, and the first four bytes stay zero.
			Utils.uti_lten32_write(b, 4, 0x11223344);
			Assert.Equal(new byte[] { 0, 0, 0, 0, 0x44, 0x33, 0x22, 0x11 }, b);
			Assert.Equal(0x0807060504030201UL, Utils.uti_lten64_read(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, 0));
			Utils.uti_lten64_write(b, 0, 0xA1B2C3D4E5F60718UL);
			// Reading 32 bits from offset 0 returns only the low half, 0xE5F60718, of the 64-bit
			// value written there.
			Assert.Equal(0xE5F60718u, Utils.uti_lten32_read(b, 0));
			// The first argument becomes the high 32 bits and the second the low 32.
			Assert.Equal(0x0000000100000002UL, Utils.MakeULong(1, 2));
			Assert.Equal(new byte[] { 0x41, 0x42, 0, 0 }, Utils.StringToByte("AB", 4));
			// A string shorter than the length is padded with zero bytes, but one longer than it
			// yields null rather than a cut-off array.
			Assert.Null(Utils.StringToByte("ABCDE", 4));
		}

		[Fact]
		public void TimerCounterInfoTakesItsTypeFromTheItems()
		{
			XLightTimerCounterInfo timer = new XLightTimerCounterInfo(new XLightTimerCmd(3, 60, 5, 7, 1234));
			Assert.Equal(XLightTimerCounterInfo.WRITE_TIMER_CMD, timer.Type);
			Assert.Equal(60u, timer.GetAsTimerCmd().timer_value_minutes);
			Assert.Null(timer.GetAsCounterCmd());

			XLightCounterData counter = new XLightCounterData(0, 0, 1, 2, 3, 4);
			// Four counter items give the read-counters type; mixing a counter with timer data
			// gives UNKNOWN, and then no info object is returned.
			Assert.Equal(XLightTimerCounterInfo.READ_COUNTERS_DATA, new XLightTimerCounterInfo(new XLightTCItem[] { counter, counter, counter, counter }).Type);
			XLightTimerCounterInfo mixed = new XLightTimerCounterInfo(new XLightTCItem[] { counter, new XLightTimerData(0, 1, 2, 3, 4) });
			Assert.Equal(XLightTimerCounterInfo.UNKNOWN, mixed.Type);
			Assert.Null(mixed.GetInfoObject());
		}

		[Fact]
		public void DateInfoTakesItsTypeFromTheItem()
		{
			byte[] bytes = new byte[20];
			for (int i = 0; i < bytes.Length; i++) bytes[i] = (byte)(i + 1);
			XLightDateInfo challenge = new XLightDateInfo(new XLightDateChallenge(7, 9, bytes));
			Assert.Equal(XLightDateInfo.CHALLENGE_DATA, challenge.Type);
			// Twenty bytes go in, but the challenge read back is expected to hold 16.
			Assert.Equal(16, challenge.GetAsChallengeData().challenge.Length);

			XLightDateInfo signed = new XLightDateInfo(new XLightDateSignedDateCmd(new byte[10], 99));
			Assert.Equal(XLightDateInfo.SIGNED_DATE_CMD, signed.Type);
			Assert.Equal(99u, signed.GetAsSignedDateCmd().time);
			Assert.Equal(XLightDateInfo.UNKNOWN, new XLightDateInfo(null).Type);
		}

		[Fact]
		public void RemoteDeleteUserCommandSurvivesItsStruct()
		{
			REMOTE_DELETE_USER_CMD cmd = new REMOTE_DELETE_USER_CMD(new XND_USER_NAME(new byte[] { 98, 111, 98 }), new byte[] { 1, 2, 3, 4, 5 }, 7);
			IN_REMOTE_DELETE_USER_CMD s = cmd.GetAsStruct();
			REMOTE_DELETE_USER_CMD back = REMOTE_DELETE_USER_CMD.CreateFromStruct(ref s);
			// Five serial bytes go in and only the first four survive the trip through the struct;
			// the three-byte user name comes back followed by a zero byte.
			Assert.Equal(new byte[] { 1, 2, 3, 4 }, back.destination_serial_part);
			Assert.Equal(7u, back.destination_counter);
			Assert.Equal(new byte[] { 98, 111, 98, 0 }, back.user_name.m_user_name.Take(4));
		}

		[Fact]
		public void WithoutTheDriverEveryCallEndsInMinus99()
		{
			uint version, model, flags, serial;
			byte[] label;
			byte[] data;
			Assert.Equal(XLightError.MISSING_NATIVE_DLL, XLight.get_info(0, out version, out model, out flags, out serial, out label));
			Assert.Equal(-99, XLight.locate(new byte[64]));
			Assert.Equal(-99, XLight.locate("EasyLightStudio"));
			Assert.Equal(-99, XLight.read(0, (byte[])null, 0, out data));
			// Calls that build objects return no status; they throw XndXltException, whose Status
			// carries the same -99.
			Assert.Equal(-99, Assert.Throws<XndXltException>(() => XNodusKeyDataImpl.AesKeyCreate(new byte[32])).Status);
			Assert.Equal(-99, Assert.Throws<XndXltException>(() => NXldBase.CreateXNodusDeviceContext(0, null, 0)).Status);
			Assert.Equal(-99, Assert.Throws<XndXltException>(() => NXldBase.CreateXNodusDeviceContextWithXLightLocate(new byte[64])).Status);
		}

		[Theory]
		[InlineData(typeof(XLightDateMask.Lock))]
		[InlineData(typeof(XLightTCMask.Lock))]
		[InlineData(typeof(XLightTCMask.Trigger))]
		public void EachAllIsTheOrOfItsNamedBits(Type mask)
		{
			ulong named = 0;
			// Every public static field except ALL and the RESERVED_ ones is ORed in; each cast
			// unboxes, so any such field that is not a ulong makes the test throw.
			foreach (FieldInfo f in mask.GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				if (f.Name != "ALL" && !f.Name.StartsWith("RESERVED_"))
					named |= (ulong)f.GetValue(null);
			}
			Assert.Equal(named, (ulong)mask.GetField("ALL").GetValue(null));
		}
	}
}
