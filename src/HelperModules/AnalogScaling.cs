using System;

namespace SMSRTUConfig.HelperModules
{
	/// <summary>The scaling of one analogue point: raw counts 0 to RawMax shown as ScaleLow to ScaleHigh.</summary>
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

		public static UInt16 ScaleToRaw(UInt16 value, bool percent, AnalogProps props)
		{
			double raw = value;
			if (percent)
			{
				raw = value * (double)RawMax / 100.0;
			}
			else if (props.IsScaling && props.ScaleHigh != props.ScaleLow)
			{
				raw = (value - props.ScaleLow) * RawMax / (props.ScaleHigh - props.ScaleLow);
			}
			return (UInt16)Math.Max(0, Math.Min(RawMax, Math.Round(raw)));
		}

		public static double RawToScale(UInt16 raw, bool percent, AnalogProps props)
		{
			if (percent) return Math.Round(raw * 100.0 / RawMax);
			if (!props.IsScaling) return raw;
			return Math.Round(props.ScaleLow + raw * (props.ScaleHigh - props.ScaleLow) / RawMax, 2);
		}
	}
}
