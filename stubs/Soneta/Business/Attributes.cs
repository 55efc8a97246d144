// Stand-in for the host's attributes that describe properties, actions and context injection.
using System;

namespace Soneta.Business {

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class ContextAttribute : Attribute {
        public ContextAttribute() { }
        public ContextAttribute(Type type) { Type = type; }
        public Type Type { get; }
        public bool Required { get; set; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class CaptionAttribute : Attribute {
        public CaptionAttribute(string caption) { Caption = caption; }
        public string Caption { get; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class PriorityAttribute : Attribute {
        public PriorityAttribute(int priority) { Priority = priority; }
        public int Priority { get; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class HiddenAttribute : Attribute {
    }

    public enum ActionMode {
        Default,
        Progress
    }

    public enum ActionTarget {
        Default,
        ToolbarWithText
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ActionAttribute : Attribute {
        public ActionAttribute(string caption) { Caption = caption; }
        public string Caption { get; }
        public ActionMode Mode { get; set; }
        public ActionTarget Target { get; set; }
    }
}
