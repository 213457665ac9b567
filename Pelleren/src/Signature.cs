using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace Pelleren
{
	/// <summary>
	/// A handwritten signature as the pad delivers it: pen samples packed by BitBuffer.Pack.
	/// </summary>
	public class Signature
	{
		private string m_signatureString = "";

		public Signature()
		{
		}

		public string SignatureString
		{
			get { return m_signatureString; }
			set { m_signatureString = value; }
		}

		/// <summary>
		/// Unpacks the samples of SignatureString (the reverse of BitBuffer.Pack).
		/// </summary>
		public Packet[] GetPackets()
		{
			string s = m_signatureString;
			BitBuffer bb = new BitBuffer();
			bb.init(s.Length / 2);
			for (int k = 0; k < s.Length / 2; k++)
			{
				bb.setVal(k, (s[2 * k] - 'A') | ((s[2 * k + 1] - 'A') << 3));
			}
			bb.resetIndex();
			int count = (short)((bb.GetNextLetter() << 8) | bb.GetNextLetter());
			Packet[] packets = new Packet[count];
			for (int i = 0; i < count; i++)
			{
				int x = (short)((bb.GetNextLetter() << 8) | bb.GetNextLetter());
				int y = (short)((bb.GetNextLetter() << 8) | bb.GetNextLetter());
				int p = bb.GetNextLetter();
				int t = (short)((bb.GetNextLetter() << 8) | bb.GetNextLetter());
				packets[i] = new Packet(x, y, p, t);
			}
			return packets;
		}

		/// <summary>
		/// PDF path operators that draw the pen strokes, scaled into the box of the given height
		/// and width (PDF points) at x/y, padded by paddingX/paddingY; the pad's y axis points down.
		/// A sample with pressure 0 lifts the pen.
		/// </summary>
		public string GetPDFStream(long x, long y, long height, long width, long paddingX, long paddingY)
		{
			Packet[] packets = GetPackets();
			if (packets.Length == 0) return "";
			int minX = int.MaxValue, minY = int.MaxValue, maxX = int.MinValue, maxY = int.MinValue;
			foreach (Packet p in packets)
			{
				minX = Math.Min(minX, p.x); maxX = Math.Max(maxX, p.x);
				minY = Math.Min(minY, p.y); maxY = Math.Max(maxY, p.y);
			}
			double boxW = width - 2 * paddingX, boxH = height - 2 * paddingY;
			double scale = Math.Min(boxW / Math.Max(1, maxX - minX), boxH / Math.Max(1, maxY - minY));
			double offX = x + paddingX + (boxW - (maxX - minX) * scale) / 2;
			double offY = y + paddingY + (boxH - (maxY - minY) * scale) / 2;

			StringBuilder sb = new StringBuilder("q 1 J 1 j 1 w\n");
			bool penDown = false;
			foreach (Packet p in packets)
			{
				if (p.p == 0)
				{
					penDown = false;
					continue;
				}
				double px = offX + (p.x - minX) * scale;
				double py = offY + (maxY - p.y) * scale;
				sb.Append(px.ToString("0.##", CultureInfo.InvariantCulture)).Append(' ')
					.Append(py.ToString("0.##", CultureInfo.InvariantCulture)).Append(penDown ? " l\n" : " m\n");
				penDown = true;
			}
			sb.Append("S Q\n");
			return sb.ToString();
		}
	}
}
