using System;


namespace ConvertPS2PDF
{
    /*
	 * A class to hold offset,char  for a PDF stream readfunction
	 * 
	 * 
	 */
    public class CharPos
    {
        /// <summary>
        /// Byte value from PDF Stream
        /// </summary>
        public byte C;
        /// <summary>
        /// index value from PDF Stream
        /// </summary>
        public int pos;
        public CharPos()
        { }
    }

    /* 
      * version 1.0 
      *			This class will erase the '\`ord<ordnum>...ordnum>..\' from 
      * the paramater document stream
      */
    public class PDFRemoveSigDic
    {
        /// <summary>
        /// Marker bytes to match. The first byte also serves as the terminator that closes a found
        /// marker.
        /// </summary>
        private byte[] m_stDictionary;

        /// <summary>
        /// Sets the `ord encoding string to remove
        /// </summary>
        /// <param name="sdic">    String of `ord encoding string</param>
        public PDFRemoveSigDic(byte[] sdic)
        {
            m_stDictionary = sdic;

        }
        /*
		 * Function: GetTextStream
		 * Description: Should only need to return one stream, but just in case.
		 * Code: BT signifies the start of a stream, 
		 *		 ET the end. any code within the BT and ET must be text drawing code
		 *		 so look for \` stuff in here.
		 * 
		 */
        private int GetTextStream(ref int offset, ref int iStartPos, ref int iEndPos, ref byte[] buff)
        {
            // Scans from offset to the next "ET". iStartPos is the last "BT" before it, or 0 if
            // there is none. The byte pairs match anywhere, including inside strings. Returns 0
            // when no "ET" remains, which ends the caller's loop.
            iStartPos = 0;
            iEndPos = 0;

            for (int i = offset; i < buff.Length - 1; i++)
            {
                if ((buff[i] == 0x42 /*'B'*/)
                  && (buff[i + 1] == 0x54 /* 'T' */))
                {
                    iStartPos = i;
                }
                if ((buff[i] == 0x45/*'E'*/)
                  && (buff[i + 1] == 0x54 /* 'T' */))
                {
                    iEndPos = i;
                    offset = i;
                    return (iEndPos - iStartPos);
                }
            }

            return 0;
        }


        /*
		 * Read the bytes of the stream only in TEXT section
		 */
        private System.Collections.ArrayList ParseText(int iStartPos, int iEndPos, ref byte[] buff)
        {
            try
            {
                System.Collections.ArrayList Chars = new System.Collections.ArrayList(1024);

                bool fFound = false;
                // Starts two bytes past "BT" to skip the operator itself.
                for (int i = iStartPos + 2; i < iEndPos; i++)
                {
                    if (buff[i] == 0x28/* '(' */)
                    {
                        fFound = true;
                        continue;
                    }
                    // The closing parenthesis is never recorded because the flag is cleared before
                    // the add check.
                    if (buff[i] == 0x29/* ')' */)
                    {
                        fFound = false;
                    }
                    if (fFound)
                    {
                        CharPos temp = new CharPos();
                        temp.C = buff[i];
                        temp.pos = i;
                        Chars.Add(temp);
                    }
                }
                if (Chars.Count == 0)
                {
                    return null;
                }
                else
                {
                    return Chars;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /*
		 * Function: DeleteMarketFromFile
		 * Description: reset any characters in the specified
		 * @buff - is an array of byte, array position indexes into buff using
		 *		   the CharPositions[startmarker].pos value
		 * 
		 */
        private byte[] DeleteMarketFromFile(System.Collections.ArrayList CharPositions, int startMarker, int endMarker, ref byte[] buff)
        {
            // Each byte is overwritten with a space rather than removed, so the stream length and
            // all recorded offsets stay valid. Bytes blanked before a failure stay blanked even
            // though null is returned.
            byte[] ReplacedBytes = new byte[endMarker - startMarker + 1];
            try
            {
                for (int i = startMarker; i <= endMarker; i++)
                {
                    CharPos temp = Convert.ChangeType(CharPositions[i], typeof(CharPos)) as CharPos;
                    ReplacedBytes[i - startMarker] = temp.C;
                    buff[temp.pos] = 0x20;
                }
            }
            catch (Exception)
            {
                ReplacedBytes = null;
            }

            return ReplacedBytes;
        }

        /*
		 * Function: ParseSteam
		 * Description: finds the signature and grave/ord stuff in the specified buffer/stream
		 * @stream   -  buffer containing document bytes
		 * 
		 */
        public byte[] ParseStream(ref byte[] stream)
        {
            byte[] ReplacedBytes = null;

            try
            {
                int offset = 0;
                System.Collections.ArrayList CharPositions = null;
                {
                    int len = 0;
                    int iStartPos = 0;
                    int iEndPos = 0;
                    while ((len = GetTextStream(ref offset, ref iStartPos, ref iEndPos, ref stream)) != 0)
                    {
                        // Moves past the "E" just found so the same "ET" is not returned again.
                        offset += 1;

                        //Found the Stream, read the TEXT area
                        CharPositions = ParseText(iStartPos, iEndPos, ref stream);

                        // Look for the dictionary/text
                        // erase all the characters in the text ,that is needed to
                        // verify the signed document.

                        int j = 0;
                        // j starts at zero for every text block, so a marker cannot span two BT/ET
                        // blocks.
                        if (CharPositions != null)
                        {
                            int startMarker = 0;
                            int endMarker = 0;
                            for (int i = 0; i < CharPositions.Count; i++)
                            {
                                CharPos TempCharPos = CharPositions[i] as CharPos;
                                if (j < m_stDictionary.Length)
                                {
                                    if (TempCharPos.C == m_stDictionary[j])
                                    {
                                        // begin of string detected
                                        if (j == 0)
                                        {
                                            startMarker = i;
                                        }
                                        j++;
                                        continue;
                                    }
                                    else
                                    {
                                        // With one byte matched, a repeated first byte restarts
                                        // the match there. For "``ord", the start moves to the
                                        // second backtick.
                                        if (j == 1)
                                        {
                                            if (TempCharPos.C == m_stDictionary[0])
                                            {
                                                startMarker = i;
                                            }
                                            else
                                            {
                                                startMarker = 0;
                                                j = 0;
                                            }
                                            continue;
                                        }
                                        else
                                        {
                                            startMarker = 0;
                                            j = 0;
                                        }
                                    }
                                }
                                else
                                {
                                    // on the next first dictionary char, delete all chars from the start marker to here.
                                    if (TempCharPos.C == m_stDictionary[0])
                                    {
                                        endMarker = i;
                                        j = 0;
                                        ReplacedBytes = DeleteMarketFromFile(CharPositions, startMarker, endMarker, ref stream);

                                        continue;
                                    }
                                }
                            }	// for 
                        }	// if CharPositions
                    }	// while
                }
            }

            catch (Exception)
            {
                ReplacedBytes = null;
            }

            // Null when no marker was closed by a terminator, or on any exception.
            return ReplacedBytes;
        }


    }
}
