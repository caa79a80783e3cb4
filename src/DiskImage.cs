using System;
using System.Collections.Generic;
using System.Text;

namespace FileImageConverter
{
    /// <summary>
    /// Reads an NFD r0, NFD r1 or FDD image, told apart by its signature, into Form1.DData and
    /// Form1.heads, and reads a listed file's bytes back out of it.
    /// </summary>
    public static class DiskImage
    {
        private const int Heads = 2;
        private const int Tracks = 82;
        private const int Sectors = 26;

        /// <summary>
        /// Returns false and leaves the open image as it was when the file is none of the formats.
        /// Every cell starts as a blank Sector, so a sector that the image lacks is never null.
        /// </summary>
        public static bool Open(byte[] img)
        {
            Sector[,,] d = new Sector[Heads, Tracks, Sectors];
            for (int h = 0; h < Heads; h++)
            {
                for (int c = 0; c < Tracks; c++)
                {
                    for (int r = 0; r < Sectors; r++)
                    {
                        d[h, c, r] = new Sector();
                    }
                }
            }
            string sig = Encoding.ASCII.GetString(img, 0, Math.Min(img.Length, 15));
            int heads;
            if (sig == "T98FDDIMAGE.R0\0")
            {
                heads = img[0x115];
                int pos = BitConverter.ToInt32(img, 0x110);
                for (int t = 0; t < 163; t++)
                {
                    for (int k = 0; k < 26; k++)
                    {
                        int e = 0x120 + (t * 26 + k) * 16;
                        if (img[e] != 0xFF)
                        {
                            Sector s = NFDSector(img, e, pos);
                            Place(d, t, img[e + 2], s);
                            pos += s.SSize;
                        }
                    }
                }
            }
            else if (sig == "T98FDDIMAGE.R1\0")
            {
                heads = img[0x115];
                int pos = BitConverter.ToInt32(img, 0x110);
                for (int t = 0; t < 164; t++)
                {
                    int th = BitConverter.ToInt32(img, 0x120 + t * 4);
                    if (th == 0)
                    {
                        continue;
                    }
                    int count = BitConverter.ToUInt16(img, th);
                    List<byte> placed = new List<byte>();
                    for (int k = 0; k < count; k++)
                    {
                        int e = th + 16 + k * 16;
                        Sector s = NFDSector(img, e, pos);
                        if (Place(d, t, img[e + 2], s))
                        {
                            placed.Add(img[e + 2]);
                        }
                        pos += s.SSize;
                    }
                    // Special reads follow the sectors' entries; each one's data is
                    // (retry count + 1) x data length bytes after the track's sector data.
                    for (int k = count; k < count + BitConverter.ToUInt16(img, th + 2); k++)
                    {
                        int e = th + 16 + k * 16;
                        int len = (img[e + 9] + 1) * BitConverter.ToInt32(img, e + 10);
                        if (placed.Contains(img[e + 3]))
                        {
                            byte[] block = new byte[16 + len];
                            Array.Copy(img, e, block, 0, 16);
                            Array.Copy(img, pos, block, 16, len);
                            d[t % 2, t / 2, img[e + 3] - 1].AddNFDr1SpecialRead(block);
                        }
                        pos += len;
                    }
                }
            }
            else if (sig.StartsWith("VFD1.0", StringComparison.Ordinal))
            {
                heads = 1;
                for (int t = 0; t < 160; t++)
                {
                    for (int k = 0; k < 26; k++)
                    {
                        int e = 0xDC + (t * 26 + k) * 12;
                        if (img[e] == 0xFF)
                        {
                            continue;
                        }
                        int size = 128 << img[e + 3];
                        bool encoding = img[e + 6] != 0;
                        uint offset = BitConverter.ToUInt32(img, e + 8);
                        Sector s;
                        if (offset == 0xFFFFFFFF)
                        {
                            s = new Sector(size, img[e + 4], false, encoding);
                        }
                        else
                        {
                            s = new Sector(size, false, encoding);
                            Array.Copy(img, offset, s.Data, 0, size);
                        }
                        if (img[e + 1] == 1)
                        {
                            heads = 2;
                        }
                        Place(d, t, img[e + 2], s);
                    }
                }
            }
            else
            {
                return false;
            }
            Form1.DData = d;
            Form1.heads = heads;
            return true;
        }

        /// <summary>
        /// An NFD sector from its 16-byte map entry at e, whose read results are its emulation
        /// data, with its bytes from pos.
        /// </summary>
        private static Sector NFDSector(byte[] img, int e, int pos)
        {
            byte[] entry = new byte[16];
            Array.Copy(img, e, entry, 0, 16);
            Sector s = new Sector(128 << img[e + 3], entry, img[e + 5] != 0, img[e + 4] != 0, Sector.NFDr0);
            Array.Copy(img, pos, s.Data, 0, s.SSize);
            return s;
        }

        /// <summary>
        /// Puts a sector of map track t at [t % 2, t / 2, R - 1]; a sector whose R is outside 1-26
        /// or whose cylinder is past DData is skipped and gives false.
        /// </summary>
        private static bool Place(Sector[,,] d, int t, int r, Sector s)
        {
            if ((r < 1) || (r > Sectors) || (t / 2 >= Tracks))
            {
                return false;
            }
            d[t % 2, t / 2, r - 1] = s;
            return true;
        }

        /// <summary>
        /// The bytes of file i: for each of its clusters, as many sectors as secs gives at the same
        /// place, one after another from the sector that ClusterToCHS gives.
        /// </summary>
        public static byte[] ReadFile(FAT fat, int i)
        {
            List<byte> bytes = new List<byte>();
            LinkedListNode<int> sec = fat.secs[i].First;
            foreach (uint clust in fat.cluster[i])
            {
                uint[] chs = fat.ClusterToCHS(clust);
                for (int k = 0; k < sec.Value; k++)
                {
                    bytes.AddRange(Form1.DData[chs[1], chs[0], chs[2] - 1 + k].Data);
                }
                sec = sec.Next;
            }
            return bytes.ToArray();
        }
    }
}
