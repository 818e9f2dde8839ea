using PdfSharp.Fonts;
using System.IO;

namespace Shared.Pdf
{
	/// <summary>
	/// Gives the protocol its fonts: the system's own where PDFsharp finds them (Windows), else the
	/// DejaVu Sans family, which stands in for every family on Linux.
	/// </summary>
	internal sealed class ProtocolFontResolver : IFontResolver
	{
		private const string DejaVuFolder = "/usr/share/fonts/truetype/dejavu";

		public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
		{
			FontResolverInfo platformFont = PlatformFontResolver.ResolveTypeface(familyName, bold, italic);
			if (platformFont != null)
			{
				return platformFont;
			}

			string style = bold ? (italic ? "-BoldOblique" : "-Bold") : (italic ? "-Oblique" : string.Empty);
			return new FontResolverInfo("DejaVuSans" + style);
		}

		public byte[] GetFont(string faceName)
		{
			return File.ReadAllBytes(Path.Combine(DejaVuFolder, faceName + ".ttf"));
		}
	}
}
