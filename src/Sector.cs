/*
 * Holds one sector's data buffer and its attributes, and its constructors set the size, fill
 * pattern, flags and optional emulation bytes. A size of zero or less marks the sector not present
 * but still gives Data one byte. Emulation data starts with the emulation constructor and grows
 * through AddNFDr1SpecialRead, which appends another block and switches the type to NFDr1.
 */
using System;

namespace FileImageConverter
{
    public class Sector
    {

        /// <summary>
        /// Values stored in EmulationPresent.
        /// </summary>
        public const int NoEmul = 0;
        public const int NFDr0 = 1;
        public const int NFDr1 = 2;
        public const int FDD = 3;

        /// <summary>
        /// New Data is filled with 0xE5, except in the fill-byte constructor; fillbyte is 0xFF
        /// unless a value is given.
        /// </summary>
        private const int defaultsize = 1024;
        private const int emptybyte = 0xE5;
        private const int FillByteDefault = 0xFF;

        private const int SRSMax = 100;

        public int SSize;
        public uint OOffset;

        public byte[] Data;

        public bool NotPresent;

        public int EmulationPresent;
        public byte[] Emul;
        public byte EmulCount;

        public byte fillbyte;

        public bool DDAM;
        public bool encoding;

        /// <summary>
        /// Default sector: 1024 bytes of 0xE5, present, no emulation, both flags false.
        /// </summary>
        public Sector()
        {
            SSize = defaultsize;
            OOffset = 0;
            Data = new byte[SSize];
            for (int i = 0; i < SSize; i++)
            {
                Data[i] = emptybyte;
            }
            NotPresent = false;
            EmulationPresent = NoEmul;
            fillbyte = FillByteDefault;
            DDAM = false;
            encoding = false;
        }

        public Sector(int ByteSize,bool iDDAM,bool iencode)
        {
            // A size of zero or less gives SSize 0, NotPresent true and a one-byte Data, so Data
            // is never null.
            if (ByteSize>0)
            {
                SSize = ByteSize;
                Data = new byte[SSize];
                for (int i = 0; i < SSize; i++)
                {
                    Data[i] = emptybyte;
                }
                NotPresent = false;
            }
            else
            {
                SSize = 0;
                NotPresent = true;
                Data = new byte[1];
            }
            EmulationPresent = NoEmul;
            OOffset = 0;

            fillbyte = FillByteDefault;
            DDAM = iDDAM;
            encoding = iencode;
        }

        /// <summary>
        /// Same as the previous constructor, but Data is filled with fbyte instead of 0xE5.
        /// </summary>
        public Sector(int ByteSize,byte fbyte, bool iDDAM, bool iencode)
        {
            fillbyte = fbyte;
            if (ByteSize > 0)
            {
                SSize = ByteSize;
                Data = new byte[SSize];
                for (int i = 0; i < SSize; i++)
                {
                    Data[i] = fillbyte;
                }
                NotPresent = false;
            }
            else
            {
                SSize = 0;
                NotPresent = true;
                Data = new byte[1];
            }
            EmulationPresent = NoEmul;
            OOffset = 0;
            DDAM = iDDAM;
            encoding = iencode;
        }

        /// <summary>
        /// Stores the caller's emulb array itself as Emul. EmulationPresent becomes EmulType only
        /// for a present sector; with a size of zero or less, Emul and EmulCount 1 are still stored
        /// but no emulation is reported.
        /// </summary>
        public Sector(int ByteSize,byte[] emulb,bool iDDAM, bool iencode,int EmulType)
        {
            Emul = emulb;
            EmulCount = 1;
            if (ByteSize > 0)
            {
                EmulationPresent = EmulType;
                SSize = ByteSize;
                Data = new byte[SSize];
                for (int i = 0; i < SSize; i++)
                {
                    Data[i] = emptybyte;
                }
                NotPresent = false;
            }
            else
            {
                SSize = 0;
                NotPresent = true;
                Data = new byte[1];
                EmulationPresent = NoEmul;
            }
            OOffset = 0;
            DDAM = iDDAM;
            encoding = iencode;
            fillbyte = FillByteDefault;
        }

        /// <summary>
        /// Appends sr to Emul and marks the sector NFDr1. From NFDr0 the count restarts at 1, and
        /// from any other type it grows by one, e.g. a 16-byte Emul plus a 16-byte sr gives 32
        /// bytes. Emul must be non-null, and only the emulation constructor sets it, because its
        /// Length is read.
        /// </summary>
        public void AddNFDr1SpecialRead(byte[] sr)
        {
            if (EmulationPresent == NFDr0) {
                int tot = Emul.Length;
                int newlen = sr.Length;
                // Array.Resize puts a new array in Emul, so Emul stops sharing the array passed to
                // the constructor.
                Array.Resize(ref Emul, tot + newlen);
                EmulCount = 1;
                for (int i = 0; i < newlen; i++) {
                    Emul[tot + i] = sr[i];
                }

            } else {
                int tot = Emul.Length;
                int newlen = sr.Length;
                Array.Resize(ref Emul, tot + newlen);
                EmulCount++;
                for (int i = 0; i < newlen; i++) {
                    Emul[tot + i] = sr[i];
                }
            }
            EmulationPresent = NFDr1;

        }

    }
}
