// Stand-in for the host's Soneta.Langs attributes that mark what is and is not translated.
using System;

namespace Soneta.Langs {

    [AttributeUsage(AttributeTargets.All)]
    public class TranslateAttribute : Attribute {
    }

    [AttributeUsage(AttributeTargets.All)]
    public class TranslateIgnoreAttribute : Attribute {
    }
}
