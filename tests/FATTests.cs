using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace FileImageConverter.Tests
{
    public class FATTests
    {
        /// <summary>
        /// Opens an NFD r0 image of an N88-BASIC disk: the directory in R1 and the cluster table in
        /// fatR of map track sys, and the data sectors. Each file is (name and extension, start).
        /// </summary>
        static void OpenDisk(int heads, int sys, int fatR, (string name, int start)[] files, (int cluster, byte next)[] links, params (int t, int r, byte[] data)[] data)
        {
            byte[] dir = Enumerable.Repeat((byte)0xFF, 256).ToArray();
            for (int i = 0; i < files.Length; i++)
            {
                files[i].name.Select(c => (byte)c).ToArray().CopyTo(dir, i * 16);
                dir[i * 16 + 9] = 0;
                dir[i * 16 + 10] = (byte)files[i].start;
            }
            byte[] table = Enumerable.Repeat((byte)0xFF, 256).ToArray();
            foreach (var l in links)
            {
                table[l.cluster] = l.next;
            }
            Assert.True(DiskImage.Open(Images.Nfd0(heads, data.Concat(new[] { (sys, 1, dir), (sys, fatR, table) }).ToArray())));
        }

        // Cluster 0x20 is the whole of cylinder 16 head 0 (map track 32), 0x21 starts cylinder 16
        // head 1; 0x10 is cylinder 8 head 0.
        static void Open2HD()
        {
            var data = Enumerable.Range(1, 26).Select(r => (32, r, Images.Bytes(r))).ToList();
            data.Add((33, 1, Images.Bytes(30)));
            data.Add((33, 2, Images.Bytes(31)));
            data.Add((16, 1, Images.Bytes(40)));
            OpenDisk(2, 70, 24, new[] { ("FIRST BAS", 0x20), ("SECONDDAT", 0x10), ("\0ONE  BAS", 0x60) },
                new (int, byte)[] { (0x20, 0x21), (0x21, 0xC2), (0x10, 0xC1), (0x60, 0xC1) }, data.ToArray());
        }

        [Fact]
        public void ListsByStartClusterAndDeletedOnlyWhenAsked()
        {
            Open2HD();

            FAT fat = new FAT(22, FAT.N882HD, false);
            Assert.Equal(new[] { "SECOND.DAT", "FIRST .BAS" }, fat.fname);
            Assert.Equal(new uint[] { 0x10, 0x20 }, fat.scluster);
            Assert.Equal(new uint[] { 256, 28 * 256 }, fat.fsize);

            fat = new FAT(22, FAT.N882HD, true);
            Assert.Equal(new[] { "SECOND.DAT", "FIRST .BAS", " ONE  .BAS" }, fat.fname);
        }

        [Fact]
        public void ExtractsEveryByteOfAFileOfTwoClusters()
        {
            Open2HD();
            FAT fat = new FAT(22, FAT.N882HD, false);

            IEnumerable<int> seeds = Enumerable.Range(1, 26).Concat(new[] { 30, 31 });
            Assert.Equal(seeds.SelectMany(Images.Bytes), DiskImage.ReadFile(fat, 1));
        }

        // 2D: cluster 78 is cylinder 19 head 1 from sector 1; 1D: cluster 79 is cylinder 39 from sector 9.
        [Theory]
        [InlineData(FAT.N882D, 2, 37, 78, 39, 1, 2)]
        [InlineData(FAT.N881D, 1, 36, 79, 78, 9, 1)]
        public void ExtractsFromTheSectorsThatTheClusterMapsTo(int layout, int heads, int sys, int start, int t, int r, int count)
        {
            var data = Enumerable.Range(r, count).Select(k => (t, k, Images.Bytes(k))).ToArray();
            OpenDisk(heads, sys, 14, new[] { ("FILE  BAS", start) }, new[] { (start, (byte)(0xC0 + count)) }, data);
            FAT fat = new FAT(12, layout, false);

            Assert.Equal(Enumerable.Range(r, count).SelectMany(Images.Bytes), DiskImage.ReadFile(fat, 0));
        }
    }
}
