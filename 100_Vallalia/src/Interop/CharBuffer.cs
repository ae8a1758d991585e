namespace Vallalia.Interop
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// A character buffer for native text in the system's default character size (Unicode on NT, else ANSI): allocated in
	/// task memory for a message, read back after it.
	/// </summary>
	internal abstract class CharBuffer
	{
		public static CharBuffer CreateBuffer(int size)
		{
			if (Marshal.SystemDefaultCharSize == 1)
				return new AnsiCharBuffer(size);
			return new UnicodeCharBuffer(size);
		}

		public abstract IntPtr AllocCoTaskMem();

		public abstract string GetString();

		public abstract void PutCoTaskMem(IntPtr pointer);

		private sealed class UnicodeCharBuffer : CharBuffer
		{
			private readonly char[] buffer;

			public UnicodeCharBuffer(int size)
			{
				buffer = new char[size];
			}

			public override IntPtr AllocCoTaskMem()
			{
				IntPtr result = Marshal.AllocCoTaskMem(buffer.Length * 2);
				Marshal.Copy(buffer, 0, result, buffer.Length);
				return result;
			}

			public override string GetString()
			{
				int length = Array.IndexOf(buffer, '\0');
				return new string(buffer, 0, length < 0 ? buffer.Length : length);
			}

			public override void PutCoTaskMem(IntPtr pointer)
			{
				Marshal.Copy(pointer, buffer, 0, buffer.Length);
			}
		}

		private sealed class AnsiCharBuffer : CharBuffer
		{
			private readonly byte[] buffer;

			public AnsiCharBuffer(int size)
			{
				buffer = new byte[size];
			}

			public override IntPtr AllocCoTaskMem()
			{
				IntPtr result = Marshal.AllocCoTaskMem(buffer.Length);
				Marshal.Copy(buffer, 0, result, buffer.Length);
				return result;
			}

			public override string GetString()
			{
				int length = Array.IndexOf(buffer, (byte)0);
				return System.Text.Encoding.Default.GetString(buffer, 0, length < 0 ? buffer.Length : length);
			}

			public override void PutCoTaskMem(IntPtr pointer)
			{
				Marshal.Copy(pointer, buffer, 0, buffer.Length);
			}
		}
	}
}
