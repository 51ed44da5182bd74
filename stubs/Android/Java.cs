// Stand-in for the Java interop base of Xamarin.Android (Mono.Android: Android.Runtime, Java.Lang, Java.IO, Java.Util.Concurrent).
using System;
using System.Threading.Tasks;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
    }

    public static class Extensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject => instance as TResult;
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
    }
}

namespace Java.Lang
{
    public class Object : Android.Runtime.IJavaObject
    {
        public void Dispose()
        {
        }
    }

    public class Throwable : System.Exception
    {
    }

    public class Exception : Throwable
    {
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string pathname)
        {
            AbsolutePath = pathname;
        }

        public File(File parent, string child)
        {
            AbsolutePath = parent.AbsolutePath + "/" + child;
        }

        public string AbsolutePath { get; }

        public long Length() => 0;

        public bool Mkdir() => false;
    }

    public abstract class InputStream : Java.Lang.Object
    {
        public Task<int> ReadAsync(byte[] b) => Task.FromResult(0);
    }

    public abstract class OutputStream : Java.Lang.Object
    {
        public Task WriteAsync(byte[] b) => Task.CompletedTask;
    }

    public class FileInputStream : InputStream
    {
        public FileInputStream(File file)
        {
        }
    }

    public class FileOutputStream : OutputStream
    {
        public FileOutputStream(File file)
        {
        }
    }

    public class IOException : Java.Lang.Exception
    {
    }

    public class FileNotFoundException : IOException
    {
    }
}

namespace Java.Util.Concurrent
{
    public sealed class TimeUnit : Java.Lang.Object
    {
        public static TimeUnit Minutes { get; } = new TimeUnit();
    }
}
