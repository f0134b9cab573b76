// Stand-in for the ComponentAce zlib port (ComponentAce.Compression.Libs.zlib.ZOutputStream): built without a
// level it inflates the zlib data (RFC 1950) written into it into the stream it wraps. The work is handed on
// to System.IO.Compression.ZLibStream; the written bytes are inflated when the stream is closed.
using System;
using System.IO;
using System.IO.Compression;

namespace ComponentAce.Compression.Libs.zlib
{
	public class ZOutputStream : Stream
	{
		private Stream out_Renamed;
		private MemoryStream written = new MemoryStream();

		public ZOutputStream(Stream out_Renamed)
		{
			this.out_Renamed = out_Renamed;
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			ValidateBufferArguments(buffer, offset, count);
			written.Write(buffer, offset, count);
		}

		// Close inflates what was written into the wrapped stream and flushes it; the callers read and close
		// the wrapped stream themselves afterwards (GroundLoader reads its Length), so it stays open.
		protected override void Dispose(bool disposing)
		{
			if (disposing && out_Renamed != null)
			{
				Stream dest = out_Renamed;
				out_Renamed = null;
				written.Position = 0;
				using (ZLibStream inflater = new ZLibStream(written, CompressionMode.Decompress))
				{
					inflater.CopyTo(dest);
				}
				dest.Flush();
			}
			base.Dispose(disposing);
		}

		public override void Flush()
		{
			if (out_Renamed != null) out_Renamed.Flush();
		}

		public override bool CanRead { get { return false; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return out_Renamed != null; } }
		public override long Length { get { throw new NotSupportedException(); } }
		public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
		public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
		public override void SetLength(long value) { throw new NotSupportedException(); }
	}
}
