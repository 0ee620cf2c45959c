using System;
using System.Drawing;
namespace Dratara.Reference
{
    internal class Code39 { public Bitmap Code39_createCode(float r) { throw new NotImplementedException(); } public Bitmap CodePZN_createCode(float r) { throw new NotImplementedException(); } public Bitmap CodeLaetus_createCode(float r) { throw new NotImplementedException(); } }
    internal class Code25IL { public Bitmap Code25IL_createCode(float r) { throw new NotImplementedException(); } public Bitmap CodeITF14_createCode(float r) { throw new NotImplementedException(); } }
    internal class Code25IND { public Bitmap Code25IND_createCode(float r) { throw new NotImplementedException(); } }
    internal class Codabar { public Bitmap Codabar_createCode(float r) { throw new NotImplementedException(); } }
    internal class Datamatrix { public Bitmap DM_createCode(float r) { throw new NotImplementedException(); } }
    internal class PDF417 { public Bitmap PD_createCode(float r) { throw new NotImplementedException(); } }
    internal class QR { public Bitmap QR_createCode(float r) { throw new NotImplementedException(); } }
    internal class Aztec { public Bitmap AZ_createCode(float r) { throw new NotImplementedException(); } }
    internal class Databar { public Bitmap RSS14_createCode(float r) { throw new NotImplementedException(); } public Bitmap RSS14STO_createCode(float r) { throw new NotImplementedException(); } public Bitmap RSS14ST_createCode(float r) { throw new NotImplementedException(); } public Bitmap RSSLim_createCode(float r) { throw new NotImplementedException(); } public Bitmap RSSEX_createCode(float r) { throw new NotImplementedException(); } public Bitmap RSSEXST_createCode(float r) { throw new NotImplementedException(); } }
}
