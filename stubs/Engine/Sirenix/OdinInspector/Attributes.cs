// Stand-in for Odin Inspector's attributes (Sirenix.OdinInspector): they only shape Unity's editor,
// so here they just keep their arguments.
using System;

namespace Sirenix.OdinInspector
{
    /// <summary>
    /// Only two of Odin's sizes; Odin also has Small and Gigantic.
    /// </summary>
    public enum ButtonSizes
    {
        Medium,
        Large
    }

    /// <summary>
    /// Only two of Odin's modes; it also has modes that add a header or a preview.
    /// </summary>
    public enum InlineEditorModes
    {
        GUIOnly,
        FullEditor
    }

    public enum ObjectFieldAlignment
    {
        Left,
        Center,
        Right
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class TabGroupAttribute : Attribute
    {
        public string GroupId;
        public string TabName;

        /// <summary>
        /// Leaves GroupId null, where Odin puts its default tab group's name.
        /// </summary>
        public TabGroupAttribute(string tab)
            : this(null, tab)
        {
        }

        public TabGroupAttribute(string group, string tab)
        {
            GroupId = group;
            TabName = tab;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class BoxGroupAttribute : Attribute
    {
        public string GroupId;
        public bool ShowLabel;

        /// <summary>
        /// Odin's constructor also takes label centering and an order; only these two are kept.
        /// </summary>
        public BoxGroupAttribute(string group, bool showLabel = true)
        {
            GroupId = group;
            ShowLabel = showLabel;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class HorizontalGroupAttribute : Attribute
    {
        public string GroupId;
        public float Width;
        public float LabelWidth;

        /// <summary>
        /// Odin also takes left and right margins and an order here.
        /// </summary>
        public HorizontalGroupAttribute(string group, float width = 0f)
        {
            GroupId = group;
            Width = width;
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class HideLabelAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public class ShowInInspectorAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public class ReadOnlyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public class AssetsOnlyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public class EnumToggleButtonsAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public class DisplayAsStringAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class HideMonoScriptAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public class LabelWidthAttribute : Attribute
    {
        public float Width;

        public LabelWidthAttribute(float width)
        {
            Width = width;
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class LabelTextAttribute : Attribute
    {
        public string Text;

        public LabelTextAttribute(string text)
        {
            Text = text;
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class SuffixLabelAttribute : Attribute
    {
        public string Label;
        public bool Overlay;

        public SuffixLabelAttribute(string label, bool overlay = false)
        {
            Label = label;
            Overlay = overlay;
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class PreviewFieldAttribute : Attribute
    {
        public float Height;
        public ObjectFieldAlignment Alignment;

        public PreviewFieldAttribute()
        {
        }

        public PreviewFieldAttribute(ObjectFieldAlignment alignment)
        {
            Alignment = alignment;
        }

        public PreviewFieldAttribute(float height, ObjectFieldAlignment alignment)
        {
            Height = height;
            Alignment = alignment;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class ShowIfAttribute : Attribute
    {
        public string Condition;
        public bool Animate;

        public ShowIfAttribute(string condition, bool animate = true)
        {
            Condition = condition;
            Animate = animate;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class HideIfAttribute : Attribute
    {
        public string Condition;
        public bool Animate;

        public HideIfAttribute(string condition, bool animate = true)
        {
            Condition = condition;
            Animate = animate;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class EnableIfAttribute : Attribute
    {
        public string Condition;

        public EnableIfAttribute(string condition)
        {
            Condition = condition;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class DisableIfAttribute : Attribute
    {
        public string Condition;

        public DisableIfAttribute(string condition)
        {
            Condition = condition;
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class ValueDropdownAttribute : Attribute
    {
        public string ValuesGetter;

        public ValueDropdownAttribute(string valuesGetter)
        {
            ValuesGetter = valuesGetter;
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class InlineEditorAttribute : Attribute
    {
        public InlineEditorModes EditorMode;

        public InlineEditorAttribute(InlineEditorModes editorMode = InlineEditorModes.GUIOnly)
        {
            EditorMode = editorMode;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class OnValueChangedAttribute : Attribute
    {
        public string Action;

        public OnValueChangedAttribute(string action)
        {
            Action = action;
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonAttribute : Attribute
    {
        public ButtonSizes Size;

        /// <summary>
        /// The only constructor here, so a bare [Button] does not compile; Odin also offers a
        /// parameterless one and ones taking a name.
        /// </summary>
        public ButtonAttribute(ButtonSizes size)
        {
            Size = size;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class InlineButtonAttribute : Attribute
    {
        public string Action;
        public string Label;

        public InlineButtonAttribute(string action, string label = null)
        {
            Action = action;
            Label = label;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class TitleAttribute : Attribute
    {
        public string Title;
        public string Subtitle;

        public TitleAttribute(string title, string subtitle = null)
        {
            Title = title;
            Subtitle = subtitle;
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class MinValueAttribute : Attribute
    {
        public double MinValue;

        public MinValueAttribute(double minValue)
        {
            MinValue = minValue;
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class ColorPaletteAttribute : Attribute
    {
        public string PaletteName;

        public ColorPaletteAttribute(string paletteName)
        {
            PaletteName = paletteName;
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class ListDrawerSettingsAttribute : Attribute
    {
        public bool ShowIndexLabels;
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class InfoBoxAttribute : Attribute
    {
        public string Message;

        /// <summary>
        /// Odin also takes a message type and a visibility condition here; this stub has no message
        /// type.
        /// </summary>
        public InfoBoxAttribute(string message)
        {
            Message = message;
        }
    }
}
