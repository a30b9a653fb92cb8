// Stand-in for UnityEngine.Texture2D: keeps the PNG/JPG bytes and reads the size from their header.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        private byte[] mBytes;

        public Texture2D(int width, int height)
        {
            mWidth = width;
            mHeight = height;
        }

        public bool LoadImage(byte[] data)
        {
            return LoadImage(data, false);
        }

        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (data == null || data.Length < 24)
            {
                return false;
            }
            if (data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                mWidth = ReadInt(data, 16);
                mHeight = ReadInt(data, 20);
            }
            else if (data[0] == 0xFF && data[1] == 0xD8)
            {
                ReadJpegSize(data);
            }
            else
            {
                // Unity shows an 8x8 "?" texture for unreadable data
                mWidth = 8;
                mHeight = 8;
                mBytes = data;
                return false;
            }
            mBytes = data;
            return true;
        }

        private static int ReadInt(byte[] d, int i)
        {
            return (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3];
        }

        private void ReadJpegSize(byte[] d)
        {
            int i = 2;
            while (i + 9 < d.Length && d[i] == 0xFF)
            {
                byte marker = d[i + 1];
                int len = (d[i + 2] << 8) | d[i + 3];
                if (marker >= 0xC0 && marker <= 0xC3)
                {
                    mHeight = (d[i + 5] << 8) | d[i + 6];
                    mWidth = (d[i + 7] << 8) | d[i + 8];
                    return;
                }
                i += 2 + len;
            }
        }

        public byte[] EncodeToPNG()
        {
            // Returns the loaded bytes unchanged, so a JPEG comes back as JPEG bytes and
            // unreadable data comes back as it was passed in; Unity encodes the texture's pixels
            // as PNG. A blank PNG is built only when no bytes were ever kept.
            return mBytes ?? BlankPng(mWidth, mHeight);
        }

        // A transparent RGBA PNG of the texture's size, for a texture that never loaded an image.
        private static byte[] BlankPng(int w, int h)
        {
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                byte[] row = new byte[1 + Math.Max(w, 1) * 4];
                for (int y = 0; y < Math.Max(h, 1); y++)
                {
                    z.Write(row, 0, row.Length);
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            byte[] ihdr = new byte[13];
            WriteInt(ihdr, 0, Math.Max(w, 1));
            WriteInt(ihdr, 4, Math.Max(h, 1));
            ihdr[8] = 8;
            ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteInt(byte[] d, int i, int v)
        {
            d[i] = (byte)(v >> 24);
            d[i + 1] = (byte)(v >> 16);
            d[i + 2] = (byte)(v >> 8);
            d[i + 3] = (byte)v;
        }

        private static void Chunk(MemoryStream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            WriteInt(head, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= i < 8 ? head[i] : data[i - 8];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            byte[] tail = new byte[4];
            WriteInt(tail, 0, (int)~crc);
            s.Write(tail, 0, 4);
        }

        /// <summary>
        /// This stub does nothing here, whereas Unity uploads pixel changes to the GPU.
        /// </summary>
        public void Apply()
        {
        }
    }
}
