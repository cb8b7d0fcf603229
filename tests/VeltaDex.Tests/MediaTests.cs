/*
 * Checks that CopyMediaToClient and CopyThumbnailToClient fetch a file the site serves from
 * MediaFolder/flag/object type/key and write it to the named local path.
 */
using System.IO;
using System.Net;
using Xunit;

namespace VeltaDex.Tests
{
    public class MediaTests : System.IDisposable
    {
        private readonly StandIn Site = new StandIn();

        public void Dispose()
        {
            Site.Dispose();
        }

        [Fact]
        public void MediaAndThumbnailAreWrittenToFiles()
        {
            byte[] Image = { 0x89, 0x50, 0x4E, 0x47, 0x00, 0x01, 0xFF };
            // The folders follow the site's layout: MultimediaFlag "Y", ObjectType "Customer",
            // KeyField "000001".
            Directory.CreateDirectory(Path.Combine(Site.MediaFolder, "Y", "Customer"));
            File.WriteAllBytes(Path.Combine(Site.MediaFolder, "Y", "Customer", "000001"), Image);

            string Media = Path.Combine(Site.MediaFolder, "media.out"), Thumbnail = Path.Combine(Site.MediaFolder, "thumbnail.out");
            // The site serves media only for a live session. This session supplies the ENetGuid
            // that the primitive client passes.
            using (SYSPROWCFServicesClient Session = Site.Session())
            {
                SYSPROWCFServicesPrimitiveClient Client = Site.Primitive();
                Client.CopyMediaToClient("Y", "Customer", "000001", Session.ENetGuid, Media);
                Client.CopyThumbnailToClient("Y", "Customer", "000001", Session.ENetGuid, Thumbnail, 64, 48);

                Assert.Equal(Image, File.ReadAllBytes(Media));
                // The thumbnail matches the original byte for byte, because the site does not
                // scale images, whatever width and height are asked for.
                Assert.Equal(Image, File.ReadAllBytes(Thumbnail));
                // There is no file for 000002, so the site answers 404, which the test expects as
                // a WebException.
                Assert.Throws<WebException>(() => Client.CopyMediaToClient("Y", "Customer", "000002", Session.ENetGuid, Media));
            }
        }
    }
}
