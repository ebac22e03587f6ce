/*
 * Maps the three shake speeds to frequency and amplitude constants and derives from the frequency
 * a minimum shake time of two oscillation periods.
 */
namespace Brimerel.MIP.Reader.MultiskanFC.Domain
{
	using System;
	using Brimerel.MIP.Reader.Domain;

	public static class ShakeSpeedCalculator
	{
		public static bool GetShakeParameters(ShakeSpeed speed, out ushort frequencyHz, out ushort amplitudeMm)
		{
			switch (speed)
			{
				case ShakeSpeed.Slow:
					amplitudeMm = CommonConst.SHAKE_LOW_AMPLITUDE_MM;
					frequencyHz = CommonConst.SHAKE_LOW_FREQUENCY_HZ;
					return true;
				case ShakeSpeed.Normal:
					amplitudeMm = CommonConst.SHAKE_MEDIUM_AMPLITUDE_MM;
					frequencyHz = CommonConst.SHAKE_MEDIUM_FREQUENCY_HZ;
					return true;
				case ShakeSpeed.Fast:
					amplitudeMm = CommonConst.SHAKE_HIGH_AMPLITUDE_MM;
					frequencyHz = CommonConst.SHAKE_HIGH_FREQUENCY_HZ;
					return true;
			}

			// An unrecognized speed returns false with both outputs set to zero.
			amplitudeMm = 0;
			frequencyHz = 0;
			return false;
		}

		public static bool GetMinimumTime(ShakeSpeed speed, out TimeSpan minTime)
		{
			// TimeSpan.MaxValue is what callers receive when the speed is unknown.
			minTime = TimeSpan.MaxValue;

			ushort frequency, amplitude;
			if (GetShakeParameters(speed, out frequency, out amplitude))
			{
				// Two periods of the frequency: for example, 10 Hz gives 2.0 / 10 = 0.2 s.
				minTime = TimeSpan.FromSeconds(2.0 / frequency);
				return true;
			}

			return false;
		}
	}
}
