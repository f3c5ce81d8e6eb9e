using System;
using System.Drawing.Imaging;

namespace WinFormM
{
	/// <summary>
	/// Translates between the TIFF encoder values of the storage options and the combo texts.
	/// Transformation: 0 (none), 13..17 (rotate 90/180/270, mirror left-right/top-bottom) use the
	/// Resourcen texts. Compression: 2..6 use the encoder names LZW, CCITT3, CCITT4, Rle, None.
	/// The texts must differ, so strTranslationNone must not read "None".
	/// </summary>
	public class StorageOptionsTranslation
	{
		private static readonly long[] m_lValues = {
			0L,
			(long)EncoderValue.TransformRotate90, (long)EncoderValue.TransformRotate180, (long)EncoderValue.TransformRotate270,
			(long)EncoderValue.TransformFlipHorizontal, (long)EncoderValue.TransformFlipVertical,
			(long)EncoderValue.CompressionLZW, (long)EncoderValue.CompressionCCITT3, (long)EncoderValue.CompressionCCITT4,
			(long)EncoderValue.CompressionRle, (long)EncoderValue.CompressionNone };

		private static string[] Texts()
		{
			return new string[] {
				Resourcen.strTranslationNone,
				Resourcen.strRotate90, Resourcen.strRotate180, Resourcen.strRotate270,
				Resourcen.strMirrorLeftRight, Resourcen.strMirrorTopBottom,
				"LZW", "CCITT3", "CCITT4", "Rle", "None" };
		}

		public string Format(long lValue)
		{
			string[] texts = Texts();
			for (int i = 0; i < m_lValues.Length; i++)
			{
				if (m_lValues[i] == lValue) return texts[i];
			}
			return lValue.ToString();
		}

		public long Format(string strValue)
		{
			string[] texts = Texts();
			for (int i = 0; i < texts.Length; i++)
			{
				if (texts[i] == strValue) return m_lValues[i];
			}
			long lValue;
			return long.TryParse(strValue, out lValue) ? lValue : 0L;
		}
	}
}
