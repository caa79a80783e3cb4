using System.Linq;
using System.Text;
using Xunit;

namespace FileImageConverter.Tests
{
    public class DiskImageTests
    {
        [Fact]
        public void NfdR0SectorsLandAtTheirHeadCylinderAndR()
        {
            Assert.True(DiskImage.Open(Images.Nfd0(2, (0, 1, Images.Bytes(1)), (3, 5, Images.Bytes(2)))));

            Sector s = Form1.DData[1, 1, 4];
            Assert.Equal(Images.Bytes(2), s.Data);
            Assert.Equal(256, s.SSize);
            Assert.Equal(Sector.NFDr0, s.EmulationPresent);
            Assert.Equal(Images.Bytes(1), Form1.DData[0, 0, 0].Data);
            Assert.Equal(2, Form1.heads);
        }

        [Fact]
        public void NfdR1SpecialReadsJoinTheirSector()
        {
            byte[] reads = Images.Bytes(3).Concat(Images.Bytes(4)).ToArray();
            Assert.True(DiskImage.Open(Images.Nfd1(2, new[] { (0, 1, Images.Bytes(1)), (1, 1, Images.Bytes(2)) }, (0, 1, reads), (0, 1, reads))));

            Sector s = Form1.DData[0, 0, 0];
            Assert.Equal(Sector.NFDr1, s.EmulationPresent);
            Assert.Equal(2, s.EmulCount);
            Assert.Equal(16 + 2 * (16 + 512), s.Emul.Length);
            Assert.Equal(Images.Bytes(1), s.Data);
            Assert.Equal(Images.Bytes(2), Form1.DData[1, 0, 0].Data);
        }

        [Fact]
        public void FddStoredAndFilledSectors()
        {
            Assert.True(DiskImage.Open(Images.Fdd((0, 3, Images.Bytes(1)), (1, 4, null))));

            Assert.Equal(Images.Bytes(1), Form1.DData[0, 0, 2].Data);
            Assert.Equal(Enumerable.Repeat(Images.Fill, 256), Form1.DData[1, 0, 3].Data);
            Assert.Equal(2, Form1.heads);
        }

        [Fact]
        public void OtherFilesAreRefusedAndTheOpenImageStays()
        {
            DiskImage.Open(Images.Fdd((0, 1, Images.Bytes(1))));
            Sector[,,] open = Form1.DData;

            Assert.False(DiskImage.Open(Encoding.ASCII.GetBytes("T98FDDIMAGE.R2 and more")));
            Assert.Same(open, Form1.DData);
        }
    }
}
