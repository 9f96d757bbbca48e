/*
 * Holds a packed byte table of 126 UTF-8 texts that is unmasked once and then decoded lazily into
 * strings on demand. The static constructor allocates a cache slot per text and XORs every table
 * byte in place with its own position and a fixed mask. Each accessor TextN owns cache slot N and
 * one contiguous byte block; on first call it hands slot, offset and length to Decode, which
 * converts that block and stores the result. Later calls return the stored string, so each block
 * is decoded at most once per slot. Blocks sit back to back: each accessor's offset equals the
 * previous offset plus the previous length.
 */
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text;

namespace App.Resources
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal class StringTable
    {
    /// <summary>
    /// One slot per accessor, indexed by the accessor's number; null means not yet decoded. Strings
    /// stored here are not refreshed if the byte table changes afterwards.
    /// </summary>
    internal static string[] DecodedCache;

        /// <summary>
        /// After the static constructor runs, this holds unmasked UTF-8 bytes. The XOR step is its
        /// own inverse, so a second pass over the array would restore the masked form.
        /// </summary>
        internal static byte[] EncodedBytes;

        /// <summary>
        /// The runtime runs this once, before any accessor reads the arrays, so every Decode call
        /// sees unmasked bytes.
        /// </summary>
        static StringTable()
        {
            // The size 126 matches the accessors Text0 through Text125 one to one; a new accessor
            // needs a larger array or it will index past the end.
            DecodedCache = new string[126];
            EncodedBytes = new byte[] {244,247,204,130,242,129,240,201,137,255,142,253,194,140,128,251,149,206,200,221,223,203,217,206,157,155,212,212,192,203,199,193,235,233,228,236,167,160,251,228,236,174,248,183,178,168,187,161,196,180,237,233,250,254,232,248,225,188,184,245,243,225,232,230,158,138,138,133,139,198,195,154,139,141,205,153,208,211,203,160,153,151,145,137,141,154,179,139,151,129,156,144,143,218,167,144,190,190,184,149,224,170,180,168,230,157,227,154,246,234,253,132,247,157,185,244,184,130,167,235,175,247,130,148,145,146,140,138,110,110,110,104,123,99,120,114,111,98,116,98,110,120,112,108,119,126,119,108,106,96,127,79,87,82,68,84,114,82,88,80,109,106,124,108,71,124,79,98,108,101,105,115,107,102,112,108,117,117,72,124,112,123,117,115,117,93,127,99,123,118,120,86,5,5,28,12,0,27,47,2,12,5,9,19,11,6,16,12,21,21,44,28,6,11,63,17,27,16,27,81,23,16,21,28,36,107,60,38,110,44,35,35,36,42,50,44,5,40,42,35,51,41,53,56,42,54,51,51,6,58,61,52,57,34,32,123,154,133,152,135,158,234,207,193,203,211,211,196,233,209,193,215,214,218,193,253,215,209,211,206,211,198,194,225,196,210,194,220,239,252,203,232,237,231,233,251,179,172,211,234,239,233,210,236,255,236,253,235,177,177,178,201,250,246,176,225,228,242,226,252,143,156,200,155,139,158,153,136,145,151,133,133,198,134,138,197,147,149,142,152,146,150,152,221,147,128,131,148,130,215,132,148,190,163,230,231,169,163,174,227,178,173,167,149,174,162,228,181,168,190,174,176,187,168,252,175,183,162,165,180,165,163,177,177,10,74,70,9,91,65,95,88,82,83,79,83,82,66,64,5,91,72,75,92,74,31,72,68,66,86,30,30,70,69,81,67,99,110,127,36,111,124,127,104,118,112,47,119,55,83,108,96,58,107,106,124,104,118,121,106,50,114,99,98,115,99,52,122,24,2,15,0,0,79,5,30,66,13,15,21,70,19,22,16,9,15,29,29,80,76,56,80,34,1,21,7,31,18,3,29,62,63,56,58,116,96,99,56,43,110,33,49,47,105,33,38,54,50,40,42,59,114,46,45,124,48,63,60,2,63,49,117,197,221,205,219,194,206,213,141,227,243,233,129,203,210,215,209,154,206,203,220,158,247,232,233,226,224,158,211,215,196,209,224,248,231,205,234,226,230,252,254,231,204,246,228,244,235,229,252,181,195,181,220,253,243,245,237,225,246,189,222,224,242,230,249,139,146,197,191,139,157,159,132,141,141,129,145,150,139,141,134,155,143,145,150,144,208,150,142,157,157,178,148,151,133,145,135,131,175,173,164,190,160,184,168,172,160,185,236,141,162,189,129,237,237,237,239,239,238,229,148,188,165,177,189,191,179,244,134,94,78,73,68,24,27,12,100,102,13,83,85,67,70,73,108,94,114,86,79,95,83,85,89,18,94,81,67,93,82,64,69,102,106,107,108,46,102,104,104,108,119,105,103,111,98,118,43,125,105,119,110,121,109,115,106,98,97,121,124,115,127,97,123,13,25,17,29,6,6,30,30,22,16,12,0,31,23,5,16,9,30,13,23,14,30,9,14,23,0,27,24,24,40,7,16,38,46,43,61,61,36,37,35,29,32,53,50,50,40,41,54,49,50,54,6,63,47,44,49,43,32,36,62,36,54,51,48,245,199,193,218,218,220,216,194,208,194,199,196,249,212,208,202,200,222,203,205,209,205,221,218,215,236,194,212,197,195,219,199,239,248,252,230,252,238,235,232,221,231,229,237,227,243,225,246,238,244,234,248,249,250,195,241,253,240,251,229,243,251,241,229,133,153,156,155,139,156,143,152,135,144,148,128,146,130,187,151,159,157,138,156,141,151,185,190,190,186,160,162,179,168,187,163,143,153,132,136,151,144,159,136,150,151,137,143,129,148,155,151,149,148,140,156,189,179,181,173,161,182,133,189,162,190,185,180,94,78,91,102,88,74,94,65,67,90,116,83,83,84,80,64,94,110,72,93,95,75,89,109,93,95,89,82,79,23,79,21,90,100,100,96,109,118,44,48,34,47,32,71,99,98,96,80,104,114,56,36,62,51,60,84,124,96,100,112,122,123,113,103,63,25,1,73,83,79,64,77,33,11,1,15,8,2,8,69,71,91,84,89,61,10,14,15,23,29,4,39,19,5,7,28,37,37,104,116,110,99,108,1,35,55,37,50,50,17,33,55,41,50,55,55,126,98,124,113,114,30,57,63,63,58,33,56,252,206,218,218,199,192,194,141,159,131,208,206,202,206,199,220,219,203,200,213,215,220,221,201,219,220,222,145,192,210,198,198,227,228,230,251,235,255,227,255,246,230,228,161,231,247,244,233,243,248,249,237,247,240,242,189,228,246,226,226,255,248,250,249,139,159,141,154,154,207,154,136,144,144,137,142,136,138,141,139,147,150,141,148,222,137,153,143,129,154,159,159,162,159,145,213,191,187,172,168,186,170,236,189,173,175,169,162,191,231,160,170,191,168,248,183,177,171,252,176,179,167,179,185,246,163,188,188,89,11,73,89,94,67,69,78,67,87,73,78,72,7,82,64,72,72,81,86,80,17,104,85,87,19,69,65,82,86,64,80,42,123,103,101,103,108,117,45,106,98,115,33,103,105,36,108,116,109,121,117,119,123,60,107,119,97,99,120,121,121,52,103,11,5,15,12,64,59,4,8,66,22,16,5,7,19,1,69,10,20,20,16,29,6,92,27,30,18,23,2,86,22,6,16,106,34,38,42,33,33,63,36,49,55,37,47,50,105,16,45,63,123,45,41,58,62,40,56,114,53,53,52,50,119,53,59,206,139,193,199,221,219,205,193,206,198,210,129,211,212,193,133,222,210,222,223,219,205,217,211,198,147,211,217,215,217,218,208,230,248,166,221,230,234,172,173,235,240,160,232,232,241,229,233,243,255,182,236,247,178,253,237,251,189,245,242,250,254,228,230,143,198,154,153,192,140,131,128,182,139,133,193,147,151,128,132,142,158,216,152,154,155,142,152,129,128,208,152,133,215,154,154,190,235,188,187,187,188,184,168,166,237,148,169,163,231,177,181,190,186,172,188,254,190,184,185,160,182,163,162,246,167,181,161,66,11,65,90,14,65,67,89,2,87,82,84,85,83,65,65,20,20,77,73,90,94,72,88,65,28,31,70,95,89,25,77,60,63,39,38,121,102,98,32,122,53,52,46,67,100,104,108,106,104,125,86,104,122,110,113,115,106,61,66,115,99,97,101,68,14,16,12,58,7,9,77,16,6,12,4,7,20,1,69,9,18,31,23,31,11,9,15,23,83,25,2,86,18,25,5,62,50,102,27,29,14,97,29,17,16,109,18,14,6,118,112,108,62,59,53,55,47,47,56,127,60,38,52,36,59,53,44,135,217,205,197,203,206,223,200,143,145,144,147,144,138,148,148,238,211,221,153,204,218,208,216,211,192,213,145,197,222,211,219,235,255,253,251,235,175,229,254,162,237,239,245,166,243,246,240,233,239,253,253,176,203,244,248,178,225,245,253,243,246,231,240,202,152,129,142,128,142,152,152,144,134,192,136,149,199,137,132,150,157,151,139,147,154,152,211,161,150,147,132,132,158,128,140,228,185,173,165,171,174,191,168,239,176,169,166,168,174,170,162,247,171,173,187,178,182,191,243,162,182,189,133,190,178,244,176,71,73,77,77,74,74,72,13,80,70,76,68,71,84,65,5,74,78,90,85,87,92,28,86,87,74,16,88,69,23,89,92,121,120,97,103,105,33,88,101,103,35,114,100,106,98,101,118,127,59,107,112,121,113,125,105,103,97,117,49,96,114,102,124,12,2,11,8,26,6,3,3,66,5,1,8,10,2,0,75,8,30,20,28,31,12,25,14,92,93,26,2,25,25,49,22,38,34,56,58,43,0,58,40,48,47,33,56,107,20,33,49,47,43,118,60,38,58,8,53,55,115,35,56,49,57,49,49,138,217,205,197,203,206,223,200,130,206,193,207,207,193,193,214,206,155,209,202,158,214,210,222,221,221,195,216,197,195,209,219,254,165,205,234,226,230,252,254,231,204,246,228,244,235,229,252,180,218,232,233,192,218,255,241,251,227,227,244,217,225,241,231,134,138,145,181,192,174,156,157,207,206,205,201,217,221,130,144,150,151,132,157,155,147,136,156,219,175,222,159,131,135,159,146,238,159,160,172,238,188,165,170,172,166,164,225,180,162,168,160,187,168,189,249,184,186,185,185,242,176,191,191,162,182,189,187,89,11,73,71,14,70,66,91,67,79,73,69,6,87,69,70,81,90,95,92,16,107,84,88,18,64,89,86,88,82,80,21,42,98,102,125,107,104,126,100,118,122,32,98,110,98,103,110,58,125,121,112,114,122,120,51,70,123,117,49,99,103,112,116,30,14,26,73,29,10,0,8,1,23,5,5,70,6,10,69,15,21,29,1,14,26,31,9,23,23,80,3,19,27,17,20,57,46,102,29,38,42,108,62,39,47,37,34,50,34,32,101,47,43,60,56,42,58,124,52,33,115,62,62,34,119,33,59,195,218,221,204,194,214,140,221,208,198,211,196,200,211,132,204,212,155,204,209,219,159,207,212,213,221,213,213,150,197,209,217,239,234,251,236,174,233,233,232,230,173,243,228,245,244,237,234,244,181,250,240,240,235,243,246,247,253,217,255,224,246,248,252,142,203,135,159,139,157,128,140,155,195,147,132,149,148,141,138,148,219,140,150,149,154,146,211,183,176,188,184,166,164,177,216,159,167,188,160,163,174,184,168,177,140,182,164,180,171,165,188,247,173,233,135,171,182,179,130,137,146,253,139,183,250,174,229,7,18,119,4,115,84,24,30,95,7,83,74,79,73,9,70,79,72,76,86,83,86,70,92,70,90,95,95,24,93,71,90,100,37,124,100,126,64,44,55,34,14,10,116,118,99,101,113,127,53,116,118,121,74,108,121,115,103,117,80,98,99,113,120,26,31,58,12,29,26,0,25,48,6,19,21,7,21,16,12,20,28,88,68,94,83,92,48,7,0,4,51,26,24,23,30,106,118,104,101,110,2,41,62,49,34,39,36,102,122,100,51,53,50,59,60,115,61,53,51,54,58,62,54,37,121,62,38,197,197,195,204,215,205,195,204,208,199,205,206,211,212,193,138,219,200,203,220,202,204};

            // Unmasks in place, over the whole array, so no separate decoded copy is kept.
            for (int i = 0; i < StringTable.EncodedBytes.Length; i++)
            {
                // The int expression is cut to its low 8 bits by the byte cast, so the position
                // part of the mask repeats every 256 bytes. Position 0 is XORed with 170, position
                // 3 with 3 ^ 170 = 169, position 255 with 85, and position 256 with 170 again,
                // since bit 8 is discarded.
                StringTable.EncodedBytes[i] = (byte)(StringTable.EncodedBytes[i] ^ i ^ 170);
            }
        }

        /// <summary>
        /// Converts count bytes starting at offset into a string and caches it under index. Count
        /// is in bytes, not characters, so a block holding multi-byte UTF-8 sequences yields a
        /// shorter string. An offset plus count past the array end makes GetString throw, and
        /// nothing is cached then.
        /// </summary>
        private static string Decode(int index, int offset, int count)
        {
            // Invalid UTF-8 sequences come back as replacement characters rather than an error, so
            // a wrong offset or length shows up as garbled text, not an exception.
            string text = Encoding.UTF8.GetString(StringTable.EncodedBytes, offset, count);
            // The store happens before the return, so the caller's null check fails from then on.
            // Two threads reaching this at once both decode the same bytes and store equal
            // strings; the later write replaces the earlier one.
            StringTable.DecodedCache[index] = text;
            return text;
        }

        /// <summary>
        /// Slot 0 holds bytes 0 to 14, the first block of the table.
        /// </summary>
        public static string Text0()
        {
            // All slots start null, so the first call on any accessor always takes this branch.
            if (StringTable.DecodedCache[0] == null)
            {
                // The arguments must agree with the slot: passing another accessor's index would
                // make both accessors return whichever text was cached first.
                return StringTable.Decode(0, 0, 15);
            }
            // Later calls return the cached instance without touching the byte table.
            return StringTable.DecodedCache[0];
        }

        
        /// <summary>
        /// Bytes 15 to 47; 15 is Text0's offset 0 plus its length 15.
        /// </summary>
        public static string Text1()
        {
            if (StringTable.DecodedCache[1] == null)
            {
                return StringTable.Decode(1, 15, 33);
            }
            return StringTable.DecodedCache[1];
        }

        
        /// <summary>
        /// Bytes 48 to 104, one of the longer blocks at 57 bytes.
        /// </summary>
        public static string Text2()
        {
            if (StringTable.DecodedCache[2] == null)
            {
                return StringTable.Decode(2, 48, 57);
            }
            return StringTable.DecodedCache[2];
        }

        
        /// <summary>
        /// Bytes 105 to 121; starts where Text2 ends, at 48 + 57.
        /// </summary>
        public static string Text3()
        {
            if (StringTable.DecodedCache[3] == null)
            {
                return StringTable.Decode(3, 105, 17);
            }
            return StringTable.DecodedCache[3];
        }

        
        /// <summary>
        /// Bytes 122 to 148 go into slot 4.
        /// </summary>
        public static string Text4()
        {
            if (StringTable.DecodedCache[4] == null)
            {
                return StringTable.Decode(4, 122, 27);
            }
            return StringTable.DecodedCache[4];
        }

        
        /// <summary>
        /// Bytes 149 to 163, following Text4 at 122 + 27.
        /// </summary>
        public static string Text5()
        {
            if (StringTable.DecodedCache[5] == null)
            {
                return StringTable.Decode(5, 149, 15);
            }
            return StringTable.DecodedCache[5];
        }

        
        /// <summary>
        /// Bytes 164 to 184 into slot 6.
        /// </summary>
        public static string Text6()
        {
            if (StringTable.DecodedCache[6] == null)
            {
                return StringTable.Decode(6, 164, 21);
            }
            return StringTable.DecodedCache[6];
        }

        
        /// <summary>
        /// Bytes 185 to 197, a 13-byte block.
        /// </summary>
        public static string Text7()
        {
            if (StringTable.DecodedCache[7] == null)
            {
                return StringTable.Decode(7, 185, 13);
            }
            return StringTable.DecodedCache[7];
        }

        
        /// <summary>
        /// Bytes 198 to 213, cached in slot 8.
        /// </summary>
        public static string Text8()
        {
            if (StringTable.DecodedCache[8] == null)
            {
                return StringTable.Decode(8, 198, 16);
            }
            return StringTable.DecodedCache[8];
        }

        
        /// <summary>
        /// Bytes 214 to 235; starts at Text8's 198 + 16.
        /// </summary>
        public static string Text9()
        {
            if (StringTable.DecodedCache[9] == null)
            {
                return StringTable.Decode(9, 214, 22);
            }
            return StringTable.DecodedCache[9];
        }

        
        /// <summary>
        /// Bytes 236 to 254, ending one byte before the mask's 256-byte wrap.
        /// </summary>
        public static string Text10()
        {
            if (StringTable.DecodedCache[10] == null)
            {
                return StringTable.Decode(10, 236, 19);
            }
            return StringTable.DecodedCache[10];
        }

        
        /// <summary>
        /// A single byte at position 255, unmasked with 255 ^ 170 = 85. A one-byte UTF-8 block
        /// gives one character only when that byte is below 128.
        /// </summary>
        public static string Text11()
        {
            if (StringTable.DecodedCache[11] == null)
            {
                return StringTable.Decode(11, 255, 1);
            }
            return StringTable.DecodedCache[11];
        }

        
        /// <summary>
        /// Bytes 256 to 260; position 256 is where the position mask wraps back to 170.
        /// </summary>
        public static string Text12()
        {
            if (StringTable.DecodedCache[12] == null)
            {
                return StringTable.Decode(12, 256, 5);
            }
            return StringTable.DecodedCache[12];
        }

        
        /// <summary>
        /// Bytes 261 to 274 into slot 13.
        /// </summary>
        public static string Text13()
        {
            if (StringTable.DecodedCache[13] == null)
            {
                return StringTable.Decode(13, 261, 14);
            }
            return StringTable.DecodedCache[13];
        }

        
        /// <summary>
        /// Bytes 275 to 294, starting at 261 + 14.
        /// </summary>
        public static string Text14()
        {
            if (StringTable.DecodedCache[14] == null)
            {
                return StringTable.Decode(14, 275, 20);
            }
            return StringTable.DecodedCache[14];
        }

        
        /// <summary>
        /// A two-byte block, bytes 295 and 296.
        /// </summary>
        public static string Text15()
        {
            if (StringTable.DecodedCache[15] == null)
            {
                return StringTable.Decode(15, 295, 2);
            }
            return StringTable.DecodedCache[15];
        }

        
        /// <summary>
        /// Bytes 297 to 308, following Text15's 295 + 2.
        /// </summary>
        public static string Text16()
        {
            if (StringTable.DecodedCache[16] == null)
            {
                return StringTable.Decode(16, 297, 12);
            }
            return StringTable.DecodedCache[16];
        }

        
        /// <summary>
        /// Two bytes, 309 and 310, cached in slot 17.
        /// </summary>
        public static string Text17()
        {
            if (StringTable.DecodedCache[17] == null)
            {
                return StringTable.Decode(17, 309, 2);
            }
            return StringTable.DecodedCache[17];
        }

        
        /// <summary>
        /// Bytes 311 to 354, a 44-byte block.
        /// </summary>
        public static string Text18()
        {
            if (StringTable.DecodedCache[18] == null)
            {
                return StringTable.Decode(18, 311, 44);
            }
            return StringTable.DecodedCache[18];
        }

        
        /// <summary>
        /// Bytes 355 to 358; starts at 311 + 44.
        /// </summary>
        public static string Text19()
        {
            if (StringTable.DecodedCache[19] == null)
            {
                return StringTable.Decode(19, 355, 4);
            }
            return StringTable.DecodedCache[19];
        }

        
        /// <summary>
        /// Bytes 359 to 362, another four-byte block right after Text19.
        /// </summary>
        public static string Text20()
        {
            if (StringTable.DecodedCache[20] == null)
            {
                return StringTable.Decode(20, 359, 4);
            }
            return StringTable.DecodedCache[20];
        }

        
        /// <summary>
        /// Bytes 363 to 410, cached in slot 21.
        /// </summary>
        public static string Text21()
        {
            if (StringTable.DecodedCache[21] == null)
            {
                return StringTable.Decode(21, 363, 48);
            }
            return StringTable.DecodedCache[21];
        }

        
        /// <summary>
        /// Bytes 411 to 428, starting at 363 + 48.
        /// </summary>
        public static string Text22()
        {
            if (StringTable.DecodedCache[22] == null)
            {
                return StringTable.Decode(22, 411, 18);
            }
            return StringTable.DecodedCache[22];
        }

        
        /// <summary>
        /// Bytes 429 to 468 into slot 23.
        /// </summary>
        public static string Text23()
        {
            if (StringTable.DecodedCache[23] == null)
            {
                return StringTable.Decode(23, 429, 40);
            }
            return StringTable.DecodedCache[23];
        }

        
        /// <summary>
        /// Bytes 469 to 478, ten bytes following Text23.
        /// </summary>
        public static string Text24()
        {
            if (StringTable.DecodedCache[24] == null)
            {
                return StringTable.Decode(24, 469, 10);
            }
            return StringTable.DecodedCache[24];
        }

        
        /// <summary>
        /// Bytes 479 to 507, starting at 469 + 10.
        /// </summary>
        public static string Text25()
        {
            if (StringTable.DecodedCache[25] == null)
            {
                return StringTable.Decode(25, 479, 29);
            }
            return StringTable.DecodedCache[25];
        }

        
        /// <summary>
        /// Bytes 508 to 538; the mask wraps to 170 again at position 512 inside this block.
        /// </summary>
        public static string Text26()
        {
            if (StringTable.DecodedCache[26] == null)
            {
                return StringTable.Decode(26, 508, 31);
            }
            return StringTable.DecodedCache[26];
        }

        
        /// <summary>
        /// Bytes 539 to 545, starting at 508 + 31.
        /// </summary>
        public static string Text27()
        {
            if (StringTable.DecodedCache[27] == null)
            {
                return StringTable.Decode(27, 539, 7);
            }
            return StringTable.DecodedCache[27];
        }

        
        /// <summary>
        /// Bytes 546 to 560, cached in slot 28.
        /// </summary>
        public static string Text28()
        {
            if (StringTable.DecodedCache[28] == null)
            {
                return StringTable.Decode(28, 546, 15);
            }
            return StringTable.DecodedCache[28];
        }

        
        /// <summary>
        /// Bytes 561 to 585, following Text28 at 546 + 15.
        /// </summary>
        public static string Text29()
        {
            if (StringTable.DecodedCache[29] == null)
            {
                return StringTable.Decode(29, 561, 25);
            }
            return StringTable.DecodedCache[29];
        }

        
        /// <summary>
        /// Bytes 586 to 601 into slot 30.
        /// </summary>
        public static string Text30()
        {
            if (StringTable.DecodedCache[30] == null)
            {
                return StringTable.Decode(30, 586, 16);
            }
            return StringTable.DecodedCache[30];
        }

        
        /// <summary>
        /// Bytes 602 to 607, a six-byte block.
        /// </summary>
        public static string Text31()
        {
            if (StringTable.DecodedCache[31] == null)
            {
                return StringTable.Decode(31, 602, 6);
            }
            return StringTable.DecodedCache[31];
        }

        
        /// <summary>
        /// Bytes 608 to 622, starting at 602 + 6.
        /// </summary>
        public static string Text32()
        {
            if (StringTable.DecodedCache[32] == null)
            {
                return StringTable.Decode(32, 608, 15);
            }
            return StringTable.DecodedCache[32];
        }

        
        /// <summary>
        /// One byte at position 623, unmasked with 111 ^ 170 = 197, since 623 keeps only its low 8
        /// bits, 111.
        /// </summary>
        public static string Text33()
        {
            if (StringTable.DecodedCache[33] == null)
            {
                return StringTable.Decode(33, 623, 1);
            }
            return StringTable.DecodedCache[33];
        }

        
        /// <summary>
        /// Bytes 624 to 630, right after the single byte of Text33.
        /// </summary>
        public static string Text34()
        {
            if (StringTable.DecodedCache[34] == null)
            {
                return StringTable.Decode(34, 624, 7);
            }
            return StringTable.DecodedCache[34];
        }

        
        /// <summary>
        /// Bytes 631 to 649, cached in slot 35.
        /// </summary>
        public static string Text35()
        {
            if (StringTable.DecodedCache[35] == null)
            {
                return StringTable.Decode(35, 631, 19);
            }
            return StringTable.DecodedCache[35];
        }

        
        /// <summary>
        /// Bytes 650 to 656, starting at 631 + 19.
        /// </summary>
        public static string Text36()
        {
            if (StringTable.DecodedCache[36] == null)
            {
                return StringTable.Decode(36, 650, 7);
            }
            return StringTable.DecodedCache[36];
        }

        
        /// <summary>
        /// Bytes 657 to 687 into slot 37.
        /// </summary>
        public static string Text37()
        {
            if (StringTable.DecodedCache[37] == null)
            {
                return StringTable.Decode(37, 657, 31);
            }
            return StringTable.DecodedCache[37];
        }

        
        /// <summary>
        /// Bytes 688 to 691, following Text37 at 657 + 31.
        /// </summary>
        public static string Text38()
        {
            if (StringTable.DecodedCache[38] == null)
            {
                return StringTable.Decode(38, 688, 4);
            }
            return StringTable.DecodedCache[38];
        }

        
        /// <summary>
        /// Bytes 692 to 700, nine bytes.
        /// </summary>
        public static string Text39()
        {
            if (StringTable.DecodedCache[39] == null)
            {
                return StringTable.Decode(39, 692, 9);
            }
            return StringTable.DecodedCache[39];
        }

        
        /// <summary>
        /// Bytes 701 to 706, starting at 692 + 9.
        /// </summary>
        public static string Text40()
        {
            if (StringTable.DecodedCache[40] == null)
            {
                return StringTable.Decode(40, 701, 6);
            }
            return StringTable.DecodedCache[40];
        }

        
        /// <summary>
        /// Bytes 707 to 712, another six-byte block.
        /// </summary>
        public static string Text41()
        {
            if (StringTable.DecodedCache[41] == null)
            {
                return StringTable.Decode(41, 707, 6);
            }
            return StringTable.DecodedCache[41];
        }

        
        /// <summary>
        /// Bytes 713 to 716 into slot 42.
        /// </summary>
        public static string Text42()
        {
            if (StringTable.DecodedCache[42] == null)
            {
                return StringTable.Decode(42, 713, 4);
            }
            return StringTable.DecodedCache[42];
        }

        
        /// <summary>
        /// Bytes 717 to 721, starting at 713 + 4.
        /// </summary>
        public static string Text43()
        {
            if (StringTable.DecodedCache[43] == null)
            {
                return StringTable.Decode(43, 717, 5);
            }
            return StringTable.DecodedCache[43];
        }

        
        /// <summary>
        /// Bytes 722 to 728, cached in slot 44.
        /// </summary>
        public static string Text44()
        {
            if (StringTable.DecodedCache[44] == null)
            {
                return StringTable.Decode(44, 722, 7);
            }
            return StringTable.DecodedCache[44];
        }

        
        /// <summary>
        /// Bytes 729 to 739, following Text44 at 722 + 7.
        /// </summary>
        public static string Text45()
        {
            if (StringTable.DecodedCache[45] == null)
            {
                return StringTable.Decode(45, 729, 11);
            }
            return StringTable.DecodedCache[45];
        }

        
        /// <summary>
        /// Bytes 740 to 750, the same length as Text45.
        /// </summary>
        public static string Text46()
        {
            if (StringTable.DecodedCache[46] == null)
            {
                return StringTable.Decode(46, 740, 11);
            }
            return StringTable.DecodedCache[46];
        }

        
        /// <summary>
        /// Bytes 751 to 760 into slot 47.
        /// </summary>
        public static string Text47()
        {
            if (StringTable.DecodedCache[47] == null)
            {
                return StringTable.Decode(47, 751, 10);
            }
            return StringTable.DecodedCache[47];
        }

        
        /// <summary>
        /// Bytes 761 to 772; the mask wraps at position 768 inside this block.
        /// </summary>
        public static string Text48()
        {
            if (StringTable.DecodedCache[48] == null)
            {
                return StringTable.Decode(48, 761, 12);
            }
            return StringTable.DecodedCache[48];
        }

        
        /// <summary>
        /// Bytes 773 to 785, starting at 761 + 12.
        /// </summary>
        public static string Text49()
        {
            if (StringTable.DecodedCache[49] == null)
            {
                return StringTable.Decode(49, 773, 13);
            }
            return StringTable.DecodedCache[49];
        }

        
        /// <summary>
        /// Bytes 786 to 800, cached in slot 50.
        /// </summary>
        public static string Text50()
        {
            if (StringTable.DecodedCache[50] == null)
            {
                return StringTable.Decode(50, 786, 15);
            }
            return StringTable.DecodedCache[50];
        }

        
        /// <summary>
        /// Bytes 801 to 814, following Text50 at 786 + 15.
        /// </summary>
        public static string Text51()
        {
            if (StringTable.DecodedCache[51] == null)
            {
                return StringTable.Decode(51, 801, 14);
            }
            return StringTable.DecodedCache[51];
        }

        
        /// <summary>
        /// Bytes 815 to 826 into slot 52.
        /// </summary>
        public static string Text52()
        {
            if (StringTable.DecodedCache[52] == null)
            {
                return StringTable.Decode(52, 815, 12);
            }
            return StringTable.DecodedCache[52];
        }

        
        /// <summary>
        /// Bytes 827 to 834, eight bytes.
        /// </summary>
        public static string Text53()
        {
            if (StringTable.DecodedCache[53] == null)
            {
                return StringTable.Decode(53, 827, 8);
            }
            return StringTable.DecodedCache[53];
        }

        
        /// <summary>
        /// Bytes 835 to 840, starting at 827 + 8.
        /// </summary>
        public static string Text54()
        {
            if (StringTable.DecodedCache[54] == null)
            {
                return StringTable.Decode(54, 835, 6);
            }
            return StringTable.DecodedCache[54];
        }

        
        /// <summary>
        /// Bytes 841 to 853, cached in slot 55.
        /// </summary>
        public static string Text55()
        {
            if (StringTable.DecodedCache[55] == null)
            {
                return StringTable.Decode(55, 841, 13);
            }
            return StringTable.DecodedCache[55];
        }

        
        /// <summary>
        /// Bytes 854 to 882, a 29-byte block.
        /// </summary>
        public static string Text56()
        {
            if (StringTable.DecodedCache[56] == null)
            {
                return StringTable.Decode(56, 854, 29);
            }
            return StringTable.DecodedCache[56];
        }

        
        /// <summary>
        /// Bytes 883 to 889, starting at 854 + 29.
        /// </summary>
        public static string Text57()
        {
            if (StringTable.DecodedCache[57] == null)
            {
                return StringTable.Decode(57, 883, 7);
            }
            return StringTable.DecodedCache[57];
        }

        
        /// <summary>
        /// Bytes 890 to 905 into slot 58.
        /// </summary>
        public static string Text58()
        {
            if (StringTable.DecodedCache[58] == null)
            {
                return StringTable.Decode(58, 890, 16);
            }
            return StringTable.DecodedCache[58];
        }

        
        /// <summary>
        /// Bytes 906 to 924, following Text58 at 890 + 16.
        /// </summary>
        public static string Text59()
        {
            if (StringTable.DecodedCache[59] == null)
            {
                return StringTable.Decode(59, 906, 19);
            }
            return StringTable.DecodedCache[59];
        }

        
        /// <summary>
        /// Three bytes, 925 to 927.
        /// </summary>
        public static string Text60()
        {
            if (StringTable.DecodedCache[60] == null)
            {
                return StringTable.Decode(60, 925, 3);
            }
            return StringTable.DecodedCache[60];
        }

        
        /// <summary>
        /// Bytes 928 to 936, starting at 925 + 3.
        /// </summary>
        public static string Text61()
        {
            if (StringTable.DecodedCache[61] == null)
            {
                return StringTable.Decode(61, 928, 9);
            }
            return StringTable.DecodedCache[61];
        }

        
        /// <summary>
        /// Bytes 937 to 948, cached in slot 62.
        /// </summary>
        public static string Text62()
        {
            if (StringTable.DecodedCache[62] == null)
            {
                return StringTable.Decode(62, 937, 12);
            }
            return StringTable.DecodedCache[62];
        }

        
        /// <summary>
        /// Bytes 949 to 965 into slot 63.
        /// </summary>
        public static string Text63()
        {
            if (StringTable.DecodedCache[63] == null)
            {
                return StringTable.Decode(63, 949, 17);
            }
            return StringTable.DecodedCache[63];
        }

        
        /// <summary>
        /// Bytes 966 to 977, starting at 949 + 17.
        /// </summary>
        public static string Text64()
        {
            if (StringTable.DecodedCache[64] == null)
            {
                return StringTable.Decode(64, 966, 12);
            }
            return StringTable.DecodedCache[64];
        }

        
        /// <summary>
        /// Bytes 978 to 996, cached in slot 65.
        /// </summary>
        public static string Text65()
        {
            if (StringTable.DecodedCache[65] == null)
            {
                return StringTable.Decode(65, 978, 19);
            }
            return StringTable.DecodedCache[65];
        }

        
        /// <summary>
        /// Bytes 997 to 1014, following Text65 at 978 + 19.
        /// </summary>
        public static string Text66()
        {
            if (StringTable.DecodedCache[66] == null)
            {
                return StringTable.Decode(66, 997, 18);
            }
            return StringTable.DecodedCache[66];
        }

        
        /// <summary>
        /// Bytes 1015 to 1033; the mask wraps at position 1024 inside this block.
        /// </summary>
        public static string Text67()
        {
            if (StringTable.DecodedCache[67] == null)
            {
                return StringTable.Decode(67, 1015, 19);
            }
            return StringTable.DecodedCache[67];
        }

        
        /// <summary>
        /// Bytes 1034 to 1039, a six-byte block.
        /// </summary>
        public static string Text68()
        {
            if (StringTable.DecodedCache[68] == null)
            {
                return StringTable.Decode(68, 1034, 6);
            }
            return StringTable.DecodedCache[68];
        }

        
        /// <summary>
        /// Bytes 1040 to 1058, starting at 1034 + 6.
        /// </summary>
        public static string Text69()
        {
            if (StringTable.DecodedCache[69] == null)
            {
                return StringTable.Decode(69, 1040, 19);
            }
            return StringTable.DecodedCache[69];
        }

        
        /// <summary>
        /// Bytes 1059 to 1086 into slot 70.
        /// </summary>
        public static string Text70()
        {
            if (StringTable.DecodedCache[70] == null)
            {
                return StringTable.Decode(70, 1059, 28);
            }
            return StringTable.DecodedCache[70];
        }

        
        /// <summary>
        /// Bytes 1087 to 1100, starting at 1059 + 28.
        /// </summary>
        public static string Text71()
        {
            if (StringTable.DecodedCache[71] == null)
            {
                return StringTable.Decode(71, 1087, 14);
            }
            return StringTable.DecodedCache[71];
        }

        
        /// <summary>
        /// Bytes 1101 to 1115, cached in slot 72.
        /// </summary>
        public static string Text72()
        {
            if (StringTable.DecodedCache[72] == null)
            {
                return StringTable.Decode(72, 1101, 15);
            }
            return StringTable.DecodedCache[72];
        }

        
        /// <summary>
        /// Bytes 1116 to 1173, a 58-byte block, second longest in the table.
        /// </summary>
        public static string Text73()
        {
            if (StringTable.DecodedCache[73] == null)
            {
                return StringTable.Decode(73, 1116, 58);
            }
            return StringTable.DecodedCache[73];
        }

        
        /// <summary>
        /// Bytes 1174 to 1220, starting at 1116 + 58.
        /// </summary>
        public static string Text74()
        {
            if (StringTable.DecodedCache[74] == null)
            {
                return StringTable.Decode(74, 1174, 47);
            }
            return StringTable.DecodedCache[74];
        }

        
        /// <summary>
        /// Bytes 1221 to 1261 into slot 75.
        /// </summary>
        public static string Text75()
        {
            if (StringTable.DecodedCache[75] == null)
            {
                return StringTable.Decode(75, 1221, 41);
            }
            return StringTable.DecodedCache[75];
        }

        
        /// <summary>
        /// Bytes 1262 to 1314; the mask wraps at position 1280 inside this block.
        /// </summary>
        public static string Text76()
        {
            if (StringTable.DecodedCache[76] == null)
            {
                return StringTable.Decode(76, 1262, 53);
            }
            return StringTable.DecodedCache[76];
        }

        
        /// <summary>
        /// Bytes 1315 to 1318, starting at 1262 + 53.
        /// </summary>
        public static string Text77()
        {
            if (StringTable.DecodedCache[77] == null)
            {
                return StringTable.Decode(77, 1315, 4);
            }
            return StringTable.DecodedCache[77];
        }

        
        /// <summary>
        /// Bytes 1319 to 1330, cached in slot 78.
        /// </summary>
        public static string Text78()
        {
            if (StringTable.DecodedCache[78] == null)
            {
                return StringTable.Decode(78, 1319, 12);
            }
            return StringTable.DecodedCache[78];
        }

        
        /// <summary>
        /// Bytes 1331 to 1351, following Text78 at 1319 + 12.
        /// </summary>
        public static string Text79()
        {
            if (StringTable.DecodedCache[79] == null)
            {
                return StringTable.Decode(79, 1331, 21);
            }
            return StringTable.DecodedCache[79];
        }

        
        /// <summary>
        /// Bytes 1352 to 1385 into slot 80.
        /// </summary>
        public static string Text80()
        {
            if (StringTable.DecodedCache[80] == null)
            {
                return StringTable.Decode(80, 1352, 34);
            }
            return StringTable.DecodedCache[80];
        }

        
        /// <summary>
        /// Bytes 1386 to 1424, starting at 1352 + 34.
        /// </summary>
        public static string Text81()
        {
            if (StringTable.DecodedCache[81] == null)
            {
                return StringTable.Decode(81, 1386, 39);
            }
            return StringTable.DecodedCache[81];
        }

        
        /// <summary>
        /// Bytes 1425 to 1433, nine bytes.
        /// </summary>
        public static string Text82()
        {
            if (StringTable.DecodedCache[82] == null)
            {
                return StringTable.Decode(82, 1425, 9);
            }
            return StringTable.DecodedCache[82];
        }

        
        /// <summary>
        /// Bytes 1434 to 1442, the same length as Text82 and directly after it.
        /// </summary>
        public static string Text83()
        {
            if (StringTable.DecodedCache[83] == null)
            {
                return StringTable.Decode(83, 1434, 9);
            }
            return StringTable.DecodedCache[83];
        }

        
        /// <summary>
        /// Bytes 1443 to 1475, cached in slot 84.
        /// </summary>
        public static string Text84()
        {
            if (StringTable.DecodedCache[84] == null)
            {
                return StringTable.Decode(84, 1443, 33);
            }
            return StringTable.DecodedCache[84];
        }

        
        /// <summary>
        /// Bytes 1476 to 1506, starting at 1443 + 33.
        /// </summary>
        public static string Text85()
        {
            if (StringTable.DecodedCache[85] == null)
            {
                return StringTable.Decode(85, 1476, 31);
            }
            return StringTable.DecodedCache[85];
        }

        
        /// <summary>
        /// Bytes 1507 to 1520 into slot 86.
        /// </summary>
        public static string Text86()
        {
            if (StringTable.DecodedCache[86] == null)
            {
                return StringTable.Decode(86, 1507, 14);
            }
            return StringTable.DecodedCache[86];
        }

        
        /// <summary>
        /// Bytes 1521 to 1551; the mask wraps at position 1536 inside this block.
        /// </summary>
        public static string Text87()
        {
            if (StringTable.DecodedCache[87] == null)
            {
                return StringTable.Decode(87, 1521, 31);
            }
            return StringTable.DecodedCache[87];
        }

        
        /// <summary>
        /// Bytes 1552 to 1588, starting at 1521 + 31.
        /// </summary>
        public static string Text88()
        {
            if (StringTable.DecodedCache[88] == null)
            {
                return StringTable.Decode(88, 1552, 37);
            }
            return StringTable.DecodedCache[88];
        }

        
        /// <summary>
        /// Bytes 1589 to 1623, cached in slot 89.
        /// </summary>
        public static string Text89()
        {
            if (StringTable.DecodedCache[89] == null)
            {
                return StringTable.Decode(89, 1589, 35);
            }
            return StringTable.DecodedCache[89];
        }

        
        /// <summary>
        /// Bytes 1624 to 1658, the same length as Text89.
        /// </summary>
        public static string Text90()
        {
            if (StringTable.DecodedCache[90] == null)
            {
                return StringTable.Decode(90, 1624, 35);
            }
            return StringTable.DecodedCache[90];
        }

        
        /// <summary>
        /// Bytes 1659 to 1701 into slot 91.
        /// </summary>
        public static string Text91()
        {
            if (StringTable.DecodedCache[91] == null)
            {
                return StringTable.Decode(91, 1659, 43);
            }
            return StringTable.DecodedCache[91];
        }

        
        /// <summary>
        /// Bytes 1702 to 1743, starting at 1659 + 43.
        /// </summary>
        public static string Text92()
        {
            if (StringTable.DecodedCache[92] == null)
            {
                return StringTable.Decode(92, 1702, 42);
            }
            return StringTable.DecodedCache[92];
        }

        
        /// <summary>
        /// Bytes 1744 to 1752, nine bytes.
        /// </summary>
        public static string Text93()
        {
            if (StringTable.DecodedCache[93] == null)
            {
                return StringTable.Decode(93, 1744, 9);
            }
            return StringTable.DecodedCache[93];
        }

        
        /// <summary>
        /// Bytes 1753 to 1757, starting at 1744 + 9.
        /// </summary>
        public static string Text94()
        {
            if (StringTable.DecodedCache[94] == null)
            {
                return StringTable.Decode(94, 1753, 5);
            }
            return StringTable.DecodedCache[94];
        }

        
        /// <summary>
        /// Bytes 1758 to 1781, cached in slot 95.
        /// </summary>
        public static string Text95()
        {
            if (StringTable.DecodedCache[95] == null)
            {
                return StringTable.Decode(95, 1758, 24);
            }
            return StringTable.DecodedCache[95];
        }

        
        /// <summary>
        /// Bytes 1782 to 1825; the mask wraps at position 1792 inside this block.
        /// </summary>
        public static string Text96()
        {
            if (StringTable.DecodedCache[96] == null)
            {
                return StringTable.Decode(96, 1782, 44);
            }
            return StringTable.DecodedCache[96];
        }

        
        /// <summary>
        /// Bytes 1826 to 1843, starting at 1782 + 44.
        /// </summary>
        public static string Text97()
        {
            if (StringTable.DecodedCache[97] == null)
            {
                return StringTable.Decode(97, 1826, 18);
            }
            return StringTable.DecodedCache[97];
        }

        
        /// <summary>
        /// Bytes 1844 to 1864 into slot 98.
        /// </summary>
        public static string Text98()
        {
            if (StringTable.DecodedCache[98] == null)
            {
                return StringTable.Decode(98, 1844, 21);
            }
            return StringTable.DecodedCache[98];
        }

        
        /// <summary>
        /// One byte at position 1865, unmasked with 73 ^ 170 = 227, since 1865 keeps only its low 8
        /// bits, 73.
        /// </summary>
        public static string Text99()
        {
            if (StringTable.DecodedCache[99] == null)
            {
                return StringTable.Decode(99, 1865, 1);
            }
            return StringTable.DecodedCache[99];
        }

        
        /// <summary>
        /// Bytes 1866 to 1888, right after Text99's single byte.
        /// </summary>
        public static string Text100()
        {
            if (StringTable.DecodedCache[100] == null)
            {
                return StringTable.Decode(100, 1866, 23);
            }
            return StringTable.DecodedCache[100];
        }

        
        /// <summary>
        /// Bytes 1889 to 1940, a 52-byte block.
        /// </summary>
        public static string Text101()
        {
            if (StringTable.DecodedCache[101] == null)
            {
                return StringTable.Decode(101, 1889, 52);
            }
            return StringTable.DecodedCache[101];
        }

        
        /// <summary>
        /// Bytes 1941 to 1951, starting at 1889 + 52.
        /// </summary>
        public static string Text102()
        {
            if (StringTable.DecodedCache[102] == null)
            {
                return StringTable.Decode(102, 1941, 11);
            }
            return StringTable.DecodedCache[102];
        }

        
        /// <summary>
        /// Bytes 1952 to 1975, cached in slot 103.
        /// </summary>
        public static string Text103()
        {
            if (StringTable.DecodedCache[103] == null)
            {
                return StringTable.Decode(103, 1952, 24);
            }
            return StringTable.DecodedCache[103];
        }

        
        /// <summary>
        /// Bytes 1976 to 2018, starting at 1952 + 24.
        /// </summary>
        public static string Text104()
        {
            if (StringTable.DecodedCache[104] == null)
            {
                return StringTable.Decode(104, 1976, 43);
            }
            return StringTable.DecodedCache[104];
        }

        
        /// <summary>
        /// Bytes 2019 to 2089, the longest block at 71 bytes; the mask wraps at position 2048
        /// inside it.
        /// </summary>
        public static string Text105()
        {
            if (StringTable.DecodedCache[105] == null)
            {
                return StringTable.Decode(105, 2019, 71);
            }
            return StringTable.DecodedCache[105];
        }

        
        /// <summary>
        /// Bytes 2090 to 2100, starting at 2019 + 71.
        /// </summary>
        public static string Text106()
        {
            if (StringTable.DecodedCache[106] == null)
            {
                return StringTable.Decode(106, 2090, 11);
            }
            return StringTable.DecodedCache[106];
        }

        
        /// <summary>
        /// Bytes 2101 to 2105 into slot 107.
        /// </summary>
        public static string Text107()
        {
            if (StringTable.DecodedCache[107] == null)
            {
                return StringTable.Decode(107, 2101, 5);
            }
            return StringTable.DecodedCache[107];
        }

        
        /// <summary>
        /// Bytes 2106 to 2135, starting at 2101 + 5.
        /// </summary>
        public static string Text108()
        {
            if (StringTable.DecodedCache[108] == null)
            {
                return StringTable.Decode(108, 2106, 30);
            }
            return StringTable.DecodedCache[108];
        }

        
        /// <summary>
        /// Bytes 2136 to 2162, cached in slot 109.
        /// </summary>
        public static string Text109()
        {
            if (StringTable.DecodedCache[109] == null)
            {
                return StringTable.Decode(109, 2136, 27);
            }
            return StringTable.DecodedCache[109];
        }

        
        /// <summary>
        /// Bytes 2163 to 2185, starting at 2136 + 27.
        /// </summary>
        public static string Text110()
        {
            if (StringTable.DecodedCache[110] == null)
            {
                return StringTable.Decode(110, 2163, 23);
            }
            return StringTable.DecodedCache[110];
        }

        
        /// <summary>
        /// Bytes 2186 to 2208, the same length as Text110.
        /// </summary>
        public static string Text111()
        {
            if (StringTable.DecodedCache[111] == null)
            {
                return StringTable.Decode(111, 2186, 23);
            }
            return StringTable.DecodedCache[111];
        }

        
        /// <summary>
        /// Bytes 2209 to 2212 into slot 112.
        /// </summary>
        public static string Text112()
        {
            if (StringTable.DecodedCache[112] == null)
            {
                return StringTable.Decode(112, 2209, 4);
            }
            return StringTable.DecodedCache[112];
        }

        
        /// <summary>
        /// One byte at position 2213, unmasked with 165 ^ 170 = 15.
        /// </summary>
        public static string Text113()
        {
            if (StringTable.DecodedCache[113] == null)
            {
                return StringTable.Decode(113, 2213, 1);
            }
            return StringTable.DecodedCache[113];
        }

        
        /// <summary>
        /// One byte at position 2214, unmasked with 166 ^ 170 = 12.
        /// </summary>
        public static string Text114()
        {
            if (StringTable.DecodedCache[114] == null)
            {
                return StringTable.Decode(114, 2214, 1);
            }
            return StringTable.DecodedCache[114];
        }

        
        /// <summary>
        /// Two bytes, 2215 and 2216.
        /// </summary>
        public static string Text115()
        {
            if (StringTable.DecodedCache[115] == null)
            {
                return StringTable.Decode(115, 2215, 2);
            }
            return StringTable.DecodedCache[115];
        }

        
        /// <summary>
        /// Two bytes, 2217 and 2218, directly after Text115.
        /// </summary>
        public static string Text116()
        {
            if (StringTable.DecodedCache[116] == null)
            {
                return StringTable.Decode(116, 2217, 2);
            }
            return StringTable.DecodedCache[116];
        }

        
        /// <summary>
        /// Bytes 2219 to 2228, cached in slot 117.
        /// </summary>
        public static string Text117()
        {
            if (StringTable.DecodedCache[117] == null)
            {
                return StringTable.Decode(117, 2219, 10);
            }
            return StringTable.DecodedCache[117];
        }

        
        /// <summary>
        /// Bytes 2229 to 2247, starting at 2219 + 10.
        /// </summary>
        public static string Text118()
        {
            if (StringTable.DecodedCache[118] == null)
            {
                return StringTable.Decode(118, 2229, 19);
            }
            return StringTable.DecodedCache[118];
        }

        
        /// <summary>
        /// Bytes 2248 to 2260 into slot 119.
        /// </summary>
        public static string Text119()
        {
            if (StringTable.DecodedCache[119] == null)
            {
                return StringTable.Decode(119, 2248, 13);
            }
            return StringTable.DecodedCache[119];
        }

        
        /// <summary>
        /// Bytes 2261 to 2274, starting at 2248 + 13.
        /// </summary>
        public static string Text120()
        {
            if (StringTable.DecodedCache[120] == null)
            {
                return StringTable.Decode(120, 2261, 14);
            }
            return StringTable.DecodedCache[120];
        }

        
        /// <summary>
        /// Bytes 2275 to 2286, cached in slot 121.
        /// </summary>
        public static string Text121()
        {
            if (StringTable.DecodedCache[121] == null)
            {
                return StringTable.Decode(121, 2275, 12);
            }
            return StringTable.DecodedCache[121];
        }

        
        /// <summary>
        /// Bytes 2287 to 2305; the mask wraps at position 2304 inside this block.
        /// </summary>
        public static string Text122()
        {
            if (StringTable.DecodedCache[122] == null)
            {
                return StringTable.Decode(122, 2287, 19);
            }
            return StringTable.DecodedCache[122];
        }

        
        /// <summary>
        /// Bytes 2306 to 2313, starting at 2287 + 19.
        /// </summary>
        public static string Text123()
        {
            if (StringTable.DecodedCache[123] == null)
            {
                return StringTable.Decode(123, 2306, 8);
            }
            return StringTable.DecodedCache[123];
        }

        
        /// <summary>
        /// Bytes 2314 to 2318 into slot 124.
        /// </summary>
        public static string Text124()
        {
            if (StringTable.DecodedCache[124] == null)
            {
                return StringTable.Decode(124, 2314, 5);
            }
            return StringTable.DecodedCache[124];
        }

        
        /// <summary>
        /// Bytes 2319 to 2325, the last block and the last cache slot; a further accessor would
        /// start at offset 2326 and need a 127th slot.
        /// </summary>
        public static string Text125()
        {
            if (StringTable.DecodedCache[125] == null)
            {
                return StringTable.Decode(125, 2319, 7);
            }
            return StringTable.DecodedCache[125];
        }
    }
}
