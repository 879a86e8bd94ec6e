/*
 * Base for input tools: Owner holds the ViewController from Activate until Deactivate, and every
 * event handler returns false unless a subclass overrides it.
 */
namespace EVRALIX.Visualization.Input;

public abstract class ToolBase : ITool
{
    public abstract string Name { get; }
    protected ViewController? Owner { get; private set; }

    /// <summary>
    /// Owner's setter is private, so overrides of Activate or Deactivate must call base to set or
    /// clear it.
    /// </summary>
    public virtual void Activate(ViewController owner) => Owner = owner;
    public virtual void Deactivate() => Owner = null;

    public virtual bool OnPointerDown(PointerEvent e) => false;
    public virtual bool OnPointerMove(PointerEvent e) => false;
    public virtual bool OnPointerUp(PointerEvent e) => false;
    public virtual bool OnWheel(PointerEvent e) => false;
    public virtual bool OnKeyDown(KeyEvent e) => false;
    public virtual bool OnKeyUp(KeyEvent e) => false;
}
