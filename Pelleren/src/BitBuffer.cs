/*
 * Serializes Packet samples into a letter string and reassembles 8-bit letters from stored 7-bit
 * values. Pack writes a 16-bit count, then for each sample x and y (16 bits each), p (8 bits) and
 * a 16-bit time offset. Each byte goes through AddLetter into AddBit, which fills 7 bits per
 * buffer byte. Each buffer byte then yields two letters counted from 'A'. Decoding calls init,
 * setVal or addVal, resetIndex and then GetNextLetter; it shares the index field with Pack.
 */
using System;

namespace Pelleren
{

    public class BitBuffer
    {
        private const int FIELD_SIZE = 8;
        private int m_nBitNum = 0;  // current bit position (0-6)
        private byte[] m_buffer;
        private int[] m_values;
        private int index;
        private int bitIndex;

        public BitBuffer()
        {
        }

        // Pack an array of Packets into a string
        public String Pack(Packet[] pkt)
        {
            // 2 + 7 bytes a sample, 8 bits each, stored 7 bits a byte, and the byte started last.
            m_buffer = new byte[(2 + 7 * pkt.Length) * 8 / 7 + 2];
            // For one sample, 9 letters make 72 bits, so the buffer has 72/7+2 = 12 bytes; the
            // bits fill 10 bytes and put 2 more into byte 10.
            m_nBitNum = 0;
            index = 0;

            string packed = "";
            byte bb;

            // The count is cast to short, so only lengths up to 32767 are stored as given.
            short len = (short)pkt.Length;
            AddLetter(HIBYTE(len));
            AddLetter(LOBYTE(len));

            int firsttime = 0;
            bool first = true;
            foreach (Packet sample in pkt)
            {
                if (first) { firsttime = sample.t; first = false; }
                // Times are offsets from the first sample and are cast to short, so larger
                // differences wrap.
                int timediff = sample.t - firsttime;

                AddLetter(HIBYTE((short)sample.x));
                AddLetter(LOBYTE((short)sample.x));
                AddLetter(HIBYTE((short)sample.y));
                AddLetter(LOBYTE((short)sample.y));

                AddLetter((byte)sample.p);

                AddLetter(HIBYTE((short)timediff));
                AddLetter(LOBYTE((short)timediff));
            }

            // The inclusive bound also emits the partly filled last byte.
            for (int j = 0; j <= index; j++)
            {
                bb = m_buffer[j];
                packed += (char)('A' + (bb & 15));
                packed += (char)('A' + ((bb & 0x70) >> 3));
            }

            return packed;
        }

        public static byte HIBYTE(short word)
        {
            return (byte)((word & 0xFF00) >> 8);
        }

        public static byte LOBYTE(short word)
        {
            return (byte)(word & 0x00FF);
        }

        public void init(int sz)
        {
            m_values = new int[sz];
        }
        public void setVal(int i, int b)
        {
            m_values[i] = b;
        }
        public void addVal(int b)
        {
            m_values[index++] = b;
        }

        public void resetIndex()
        {
            index = 0;
        }

        public int GetNextLetter()
        {
            int bit;
            int letter = 0;

            for (int i = 0; i < 8; i++)
            {
                bit = (m_values[index] & (1 << bitIndex)) == 0 ? 0 : 1;
                bitIndex++;

                // Each value holds seven bits, as AddBit writes them, so one letter spans two
                // values.
                if (bitIndex == 7)
                {
                    bitIndex = 0;
                    index++;
                }

                bit = (0xFF & (bit << (i)));
                letter |= bit;
            }

            return 0xFF & letter;
        }

        private void AddBit(byte bit)
        {
            bit <<= m_nBitNum;
            m_buffer[index] |= bit;
            // A full byte gets bit 7 set, and the next byte is preset to 128 before it is filled.
            if (++m_nBitNum == 7)
            {
                m_buffer[index] |= 128;
                m_nBitNum = 0;
                index++;
                m_buffer[index] = 128;
            }
        }

        private void AddLetter(byte c)
        {
            // Bits go least significant first.
            for (int i = 0; i < 8; i++)
            {
                AddBit((byte)(c & 1));
                c >>= 1;
            }
        }
    }
}
