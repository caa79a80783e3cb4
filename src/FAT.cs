/*
 * Builds a file listing from the disk image in Form1.DData by reading a fixed-layout directory and
 * a one-byte-per-slot allocation table, and maps cluster numbers to track, head and sector. The
 * constructor first has ParseFATConfig pick the table locations and geometry for the chosen
 * config. It then scans the directory sectors twice, once to count the entries that pass its
 * checks and once to fill the per-file arrays. Entries are sorted by start cluster so each file's
 * span ends at the next file's start, and the table is read inside that span to collect clusters,
 * sector counts and size. ClusterToCHS uses the config the constructor stored.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FileImageConverter
{
    public class FAT
    {
        /// <summary>
        /// Every case of ParseFATConfig sets FATSize to 8, which selects the parsing branch in the
        /// constructor; FATConfig keeps the config value for ClusterToCHS.
        /// </summary>
        public int FATSize,FATConfig;

        /// <summary>
        /// Count of directory entries that passed the checks; it sizes every per-file array.
        /// </summary>
        public int entries;
        public int SecPerCluster,BytesPerSector;
        /// <summary>
        /// Number of directory sectors scanned, taken from the constructor's FATlength.
        /// </summary>
        public int tables;

        /// <summary>
        /// Recomputed for each directory sector as its SSize divided by the 16-byte entry size,
        /// e.g. 256 bytes gives 16 entries.
        /// </summary>
        public int EntriesPerSector;

        /// <summary>
        /// Filled by ParseFATConfig; index 1 and index 0 are used as the first two DData indices,
        /// and index 2 is 1-based because 1 is subtracted before use.
        /// </summary>
        public int[] ClTbl;
        public int[] DirTbl;

        /// <summary>
        /// Parallel per-file arrays indexed by entry. The sort swaps only fname and scluster, and
        /// the other arrays are filled afterwards in sorted order. cluster holds table slot numbers
        /// and secs the sectors used in each slot.
        /// </summary>
        public string[] fname;
        public uint[] scluster;
        public uint[] CCount;
        public LinkedList<uint>[] cluster;
        public LinkedList<int>[] secs;
        public uint[] fsize;

        /// <summary>
        /// Config values read by ParseFATConfig and ClusterToCHS; any other value gets the same
        /// settings as N882HD in both.
        /// </summary>
        public const int N882HD = 1;
        public const int N882DD = 2;
        public const int N882D = 3;
        public const int N881D = 4;

        /// <summary>
        /// FATlength is the number of directory sectors to scan; DeletedFiles also keeps entries
        /// whose first byte is zero.
        /// </summary>
        public FAT(int FATlength, int config, bool DeletedFiles)
        {
            // Must run first, because it sets the table locations, geometry and FATSize that
            // everything below relies on.
            ParseFATConfig(config);
            FATConfig = config;
            if (FATSize == 8)
            {
                tables = FATlength;
                entries = 0;
                for (int i = 0; i < tables; i++)
                {
                    // Directory sector i is DirTbl[2]+i-1 in the third index; each 16-byte slot is
                    // one entry.
                    EntriesPerSector = Form1.DData[DirTbl[1], DirTbl[0], DirTbl[2] + i - 1].SSize / 16;
                    for (int k = 0; k < EntriesPerSector; k++)
                    {
                        int t = k * 16;
                        int sumbytes = 0;
                        bool presentEntry = true;
                        // Bytes 11 to 15 must sum to at least 1275, which for five bytes happens
                        // only when all five are 0xFF.
                        for (uint l = 11; l <= 15; l++)
                        {
                            sumbytes += Form1.DData[DirTbl[1], DirTbl[0], DirTbl[2] + i - 1].Data[t + l];
                        }
                        if (sumbytes < 1275) {
                            presentEntry = false;
                        }
                        // A first byte of 0xFF always drops the slot.
                        if (Form1.DData[DirTbl[1], DirTbl[0], DirTbl[2] + i - 1].Data[t] == 0xFF)
                        {
                            presentEntry = false;
                        }
                        // A zero first byte drops the slot unless DeletedFiles is set.
                        if ((Form1.DData[DirTbl[1], DirTbl[0], DirTbl[2] + i - 1].Data[t] == 0) && (!DeletedFiles))
                        {
                            presentEntry = false;
                        }
                        if (presentEntry)
                        {
                            entries++;
                        }
                    }
                }

                fname = new string[entries];
                scluster = new uint[entries];
                fsize = new uint[entries];
                CCount = new uint[entries];
                cluster = new LinkedList<uint>[entries];
                secs = new LinkedList<int>[entries];

                // This pass must apply exactly the same checks as the counting pass, or entry
                // would run past or fall short of the arrays sized from entries.
                int entry = 0;
                for (int i = 0; i < tables; i++)
                {
                    EntriesPerSector = Form1.DData[DirTbl[1], DirTbl[0], DirTbl[2] + i - 1].SSize / 16;

                    for (int k = 0; k < EntriesPerSector; k++)
                    {
                        int t = k * 16;
                        int sumbytes = 0;
                        bool presentEntry = true;
                        for (uint l = 11; l <= 15; l++)
                        {
                            sumbytes += Form1.DData[DirTbl[1], DirTbl[0], DirTbl[2] + i - 1].Data[t + l];
                        }
                        if (sumbytes < 1275)
                        {
                            presentEntry = false;
                        }
                        if (Form1.DData[DirTbl[1], DirTbl[0], DirTbl[2] + i - 1].Data[t] == 0xFF)
                        {
                            presentEntry = false;
                        }
                        if ((Form1.DData[DirTbl[1], DirTbl[0], DirTbl[2] + i - 1].Data[t] == 0) && (!DeletedFiles))
                        {
                            presentEntry = false;
                        }
                        if (presentEntry)
                        {
                            // The name is bytes 0 to 5, a dot, then extension bytes 6 to 8. Any
                            // byte below 0x20 becomes a space, so each name has ten characters.
                            for (uint l = 0; l < 6; l++)
                            {
                                byte val = Form1.DData[DirTbl[1], DirTbl[0], DirTbl[2] + i - 1].Data[t + l];
                                if (val < 0x20) { val = 0x20; }
                                fname[entry] += Convert.ToChar(val).ToString();
                            }
                            fname[entry] += ".";
                            for (uint l = 0; l < 3; l++)
                            {
                                byte val = Form1.DData[DirTbl[1], DirTbl[0], DirTbl[2] + i - 1].Data[t + 6 + l];
                                if (val < 0x20) { val = 0x20; }
                                fname[entry] += Convert.ToChar(val).ToString();
                            }
                            // Byte 10 is the start cluster, so start clusters range from 0 to 255.
                            scluster[entry] = Form1.DData[DirTbl[1], DirTbl[0], DirTbl[2] + i - 1].Data[t + 10];
                            entry += 1;
                        }
                    }
                }

                // Bubble sort by ascending start cluster; entries with equal starts keep their
                // order because only a strictly greater value swaps.
                for (int i = 0; i < entries - 1; i++)
                {
                    for (int j = 0; j < entries - i - 1; j++)
                    {
                        if (scluster[j] > scluster[j + 1])
                        {
                            uint a = scluster[j];
                            string b = fname[j];
                            scluster[j] = scluster[j + 1];
                            fname[j] = fname[j + 1];
                            scluster[j + 1] = a;
                            fname[j + 1] = b;
                        }
                    }
                }

                // Each file's span runs from its start up to and including the next file's start,
                // e.g. starts 5 and 9 give 9-5+1 = 5 slots to check.
                for (int i = 0; i < entries - 1; i++)
                {
                    CCount[i] = scluster[i + 1] - scluster[i] + 1;
                }
                // The last file is bounded by the top of the byte range instead, e.g. start 250
                // gives 255-250 = 5. The check skips this when there are no entries, which would
                // otherwise index -1.
                if (entries > 0)
                {
                    CCount[entries - 1] = (255 - scluster[entries - 1]);
                }

                for (int i = 0; i < entries; i++)
                {
                    bool EOC = false;
                    uint Size = 0;
                    uint j = 0;
                    cluster[i] = new LinkedList<uint>();
                    secs[i] = new LinkedList<int>();
                    while ((!EOC) && (j < CCount[i]))
                    {
                        // The file is read as consecutive slots scluster+j of the single table
                        // sector at ClTbl; slot values are not followed as pointers.
                        byte num = Form1.DData[ClTbl[1], ClTbl[0], ClTbl[2] - 1].Data[scluster[i] + j];
                        // A byte from 0xC1 to 0xDA ends the file in this slot, and the amount
                        // above 0xC0 is its sector count, e.g. 0xC3 adds 3 sectors of 256 bytes =
                        // 768 bytes.
                        if ((num > 0xC0) && (num <= 0xDA))
                        {
                            int sectors = num - 0xC0;
                            cluster[i].AddLast(scluster[i] + j);
                            Size += (uint)(sectors * BytesPerSector);
                            secs[i].AddLast(sectors);
                            EOC = true;
                        }
                        else if (num >= 0xFE)
                        {
                            // A byte of 0xFE or 0xFF ends the walk without counting this slot.
                            EOC = true;
                        }
                        else if (j < CCount[i] - 1)
                        {
                            // Any other byte before the last slot of the span counts as a full
                            // cluster, e.g. SecPerCluster 26 adds 26*256 = 6656 bytes.
                            cluster[i].AddLast(scluster[i] + j);
                            secs[i].AddLast(SecPerCluster);
                            Size += (uint)(SecPerCluster* BytesPerSector);
                        }
                        else
                        {
                            // A plain byte in the last slot, which is the next file's start, ends
                            // the walk without being added.
                            EOC = true;
                        }
                        j++;
                    }

                    // Built from whole sectors, so the size is a multiple of BytesPerSector rather
                    // than an exact byte length.
                    fsize[i] = Size;
                }
            }
        }

        /// <summary>
        /// Every config uses 256-byte sectors, 16 entries per sector and FATSize 8; the configs
        /// differ only in table locations and SecPerCluster.
        /// </summary>
        private void ParseFATConfig(int config)
        {
            ClTbl = new int[3];
            DirTbl = new int[3];
            switch (config)
            {
                case N882HD:
                    ClTbl[0] = 35;
                    ClTbl[1] = 0;
                    ClTbl[2] = 24;
                    DirTbl[0] = 35;
                    DirTbl[1] = 0;
                    DirTbl[2] = 1;
                    EntriesPerSector = 16;
                    BytesPerSector = 256;
                    SecPerCluster = 26;
                    FATSize = 8;
                    break;
                case N882DD:
                    ClTbl[0] = 40;
                    ClTbl[1] = 0;
                    ClTbl[2] = 14;
                    DirTbl[0] = 40;
                    DirTbl[1] = 0;
                    DirTbl[2] = 1;
                    EntriesPerSector = 16;
                    BytesPerSector = 256;
                    SecPerCluster = 16;
                    FATSize = 8;
                    break;
                case N882D:
                    ClTbl[0] = 18;
                    ClTbl[1] = 1;
                    ClTbl[2] = 14;
                    DirTbl[0] = 18;
                    DirTbl[1] = 1;
                    DirTbl[2] = 1;
                    EntriesPerSector = 16;
                    BytesPerSector = 256;
                    SecPerCluster = 8;
                    FATSize = 8;
                    break;
                case N881D:
                    ClTbl[0] = 18;
                    ClTbl[1] = 0;
                    ClTbl[2] = 14;
                    DirTbl[0] = 18;
                    DirTbl[1] = 0;
                    DirTbl[2] = 1;
                    EntriesPerSector = 16;
                    BytesPerSector = 256;
                    SecPerCluster = 8;
                    FATSize = 8;
                    break;
                default:
                    ClTbl[0] = 35;
                    ClTbl[1] = 0;
                    ClTbl[2] = 24;
                    DirTbl[0] = 35;
                    DirTbl[1] = 0;
                    DirTbl[2] = 1;
                    EntriesPerSector = 16;
                    BytesPerSector = 256;
                    SecPerCluster = 26;
                    FATSize = 8;
                    break;
            }
        }

        /// <summary>
        /// Returns {track, head, sector} for a cluster, using the heads count in Form1.heads. For
        /// N882HD, N882DD and unknown configs, each cluster fills one track side starting at sector
        /// 1, e.g. with 2 heads, cluster 7 gives track 3, head 1, sector 1.
        /// </summary>
        public uint[] ClusterToCHS(uint clust)
        {
            uint ttrack,thead,tsec;
            uint[] returnt = new uint[3];
            switch (FATConfig)
            {
                case N882HD:
                    tsec = 1;
                    ttrack = (uint)(clust / Form1.heads);
                    thead = (uint)(clust % Form1.heads);
                    break;
                case N882DD:
                    tsec = 1;
                    ttrack = (uint)(clust / Form1.heads);
                    thead = (uint)(clust % Form1.heads);
                    break;
                case N882D:
                    // Two clusters share each track side; with 2 heads, cluster 7 gives track 7/4
                    // = 1, head (7%4)/2 = 1, and sector 9 because 7 is odd.
                    ttrack = (uint)(clust / (Form1.heads*2));
                    thead = (uint)(clust % (Form1.heads*2))/2;
                    if (clust%2 == 0)
                    {
                        tsec = 1;
                    } else
                    {
                        tsec = 9;
                    }
                    break;
                case N881D:
                    // Single-sided layout with two clusters per track, even ones starting at sector
                    // 1 and odd ones at sector 9, e.g. cluster 7 maps to track 3 sector 9.
                    thead = 0;
                    ttrack = clust / 2;
                    tsec = (clust%2 == 0) ? 1u : 9u;
                    break;
                default:
                    tsec = 1;
                    ttrack = (uint)(clust / Form1.heads);
                    thead = (uint)(clust % Form1.heads);
                    break;
            }

            returnt[0] = ttrack;
            returnt[1] = thead;
            returnt[2] = tsec;
            return returnt;
        }

    }

}
