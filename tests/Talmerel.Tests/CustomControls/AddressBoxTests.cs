/*
 * Checks how IPBox and MACBox normalise the text given to their properties.
 */
using CustomControls;
using Xunit;

namespace Talmerel.Tests.CustomControls
{
    public class AddressBoxTests
    {
        [Fact]
        public void IPBoxClampsEachPartAndKeepsThePortShownOnlyWithShowPort()
        {
            using (IPBox box = new IPBox())
            {
                // Each part is clamped to 0..255, so 300 reads 255 and -5 reads 0; the missing
                // fourth part reads 0, and the port is kept but shown only once ShowPort is on.
                box.IP = "300.1.-5:8080";
                Assert.Equal("255.1.0.0", box.IP);
                box.ShowPort = true;
                Assert.Equal("255.1.0.0:8080", box.IP);
                // A port of 0 reads back as 1.
                box.IP = "10.0.0.1:0";
                Assert.Equal("10.0.0.1:1", box.IP);
            }
        }

        [Fact]
        public void IPBoxReadsNullOnlyWhenItCanBeNull()
        {
            using (IPBox box = new IPBox())
            {
                box.IP = null;
                Assert.Equal("0.0.0.0", box.IP);
                box.CanBeNull = true;
                box.IP = null;
                Assert.Null(box.IP);
            }
        }

        [Fact]
        public void MACBoxTakesTwoHexDigitsPerPartAndZeroesTheRest()
        {
            using (MACBox box = new MACBox())
            {
                // Lower-case hex comes back upper case, zz and the one-digit 3 read 00, and only
                // six of the seven parts remain.
                box.MAC = "0a-1B-zz-3-4C-5D-6E";
                Assert.Equal("0A-1B-00-00-4C-00", box.MAC);
                box.MAC = "";
                Assert.Equal("00-00-00-00-00-00", box.MAC);
            }
        }
    }
}
