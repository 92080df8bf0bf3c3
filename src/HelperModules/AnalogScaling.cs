using System;

namespace SMSRTUConfig.HelperModules
{
	/// <summary>The scaling of one analogue point: raw counts 0 to RawMax shown as ScaleLow to ScaleHigh, in Units ("" until set).</summary>
	public class AnalogProps
	{
		public bool IsScaling;
		public double ScaleLow;
		public double ScaleHigh = AnalogScaling.RawMax;
		public string Units = string.Empty;
	}

	/// <summary>Converts between the device's raw analogue counts and the user's scaled units or percent of range.</summary>
	public static class AnalogScaling
	{
		public const int RawMax = 1023;

		/// <summary>A scaled value (or with percent, a percentage of the range) as raw counts, held to 0..RawMax.</summary>
		public static UInt16 ScaleToRaw(double value, bool percent, AnalogProps props)
		{
			double raw = value;
			if (percent)
			{
				raw = value * RawMax / 100.0;
			}
			else if (props.IsScaling && props.ScaleHigh != props.ScaleLow)
			{
				raw = (value - props.ScaleLow) * RawMax / (props.ScaleHigh - props.ScaleLow);
			}
			return (UInt16)Math.Max(0, Math.Min(RawMax, Math.Round(raw)));
		}

		/// <summary>
		/// Raw counts as a scaled value (or a whole percentage), rounded to the fewest decimals that
		/// still give back the same raw count, so a trigger entered as 4 reads back as 4, not 3.998.
		/// </summary>
		public static double RawToScale(UInt16 raw, bool percent, AnalogProps props)
		{
			if (percent) return Math.Round(raw * 100.0 / RawMax);
			if (!props.IsScaling || props.ScaleHigh == props.ScaleLow) return raw;
			double value = props.ScaleLow + raw * (props.ScaleHigh - props.ScaleLow) / RawMax;
			for (int decimals = 0; decimals < 6; decimals++)
			{
				double rounded = Math.Round(value, decimals);
				if (ScaleToRaw(rounded, false, props) == raw) return rounded;
			}
			return Math.Round(value, 6);
		}
	}
}
