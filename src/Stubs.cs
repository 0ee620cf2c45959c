using System;
using System.Drawing;
namespace Dratara.Reference
{
    internal class Databar { public Bitmap RSS14_createCode(float r) { throw new NotImplementedException(); } public Bitmap RSS14STO_createCode(float r) { throw new NotImplementedException(); } public Bitmap RSS14ST_createCode(float r) { throw new NotImplementedException(); } public Bitmap RSSLim_createCode(float r) { throw new NotImplementedException(); } public Bitmap RSSEX_createCode(float r) { throw new NotImplementedException(); } public Bitmap RSSEXST_createCode(float r) { throw new NotImplementedException(); } }
}
