// Stands in for Android's Java side: the Java.Lang and Java.Util types that the app's files call.
namespace Java.Lang
{
    public class Object { }

    public interface ICharSequence { }

    public class String : Object, ICharSequence
    {
        readonly string value;

        public String(string value) { this.value = value; }

        public override string ToString() => value;
    }
}

namespace Java.Util
{
    public class Locale : Lang.Object
    {
        public Locale(string language) { Language = (language ?? "").ToLowerInvariant(); }

        /// <summary>The phone's own locale: English.</summary>
        public static Locale Default => new Locale("en");

        public string Language { get; }
    }
}
