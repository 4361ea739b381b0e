/*
 * Attribute carrying binding options: a name to match, which is null from the parameterless
 * constructor, and a BindRange that defaults to InChildren. It also holds an InitState and an
 * optional flag. Constructors that take neither of these leave them at NotInit and false, the
 * enum's first member and the bool default. Only the three-argument overload with a bool sets
 * optional.
 */
using System;

/// <summary>
/// 控制是否按名字去设置变量值.
/// </summary>
[AttributeUsage(AttributeTargets.All)]
public class AutoBindAttribute : System.Attribute
{
  /// <summary>
  /// What the binder does to the bound object's state; NotInit leaves it as found.
  /// </summary>
  public enum InitState
  {
    NotInit,
  }

  public readonly string name;
  public readonly BindRange bindRange;
  public readonly InitState initState;
  public readonly bool optional;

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

  public AutoBindAttribute(string name_, InitState initState_, bool optional_)
  {
    this.name = name_;
    this.bindRange = BindRange.InChildren;
    this.initState = initState_;
    this.optional = optional_;
  }

  public AutoBindAttribute(string name_, InitState initState_, BindRange bindRange_)
  {
    this.name = name_;
    this.bindRange = bindRange_;
    this.initState = initState_;
  }
}
