using System;

/// <summary>
/// 控制是否按名字去设置变量值.
/// </summary>
[AttributeUsage(AttributeTargets.All)]
public class AutoBindAttribute : System.Attribute
{
  public readonly string name;
  public readonly BindRange bindRange;

  /// <summary>
  /// With no arguments, name stays null and the range defaults to InChildren.
  /// </summary>
  public AutoBindAttribute()
  {
    this.name = null;
    this.bindRange = BindRange.InChildren;
  }

  public AutoBindAttribute(string name_)
  {
    this.name = name_;
    this.bindRange = BindRange.InChildren;
  }

  public AutoBindAttribute(string name_, BindRange bindRange_)
  {
    this.name = name_;
    this.bindRange = bindRange_;
  }
}
