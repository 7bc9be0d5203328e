// Plain stand-in for the Input System: actions bound to keyboard keys, which the host holds.
using System.Collections.Generic;

namespace UnityEngine.InputSystem;

public class Keyboard
{
    public static readonly Keyboard current = new();
    internal HashSet<string> held = new(), before = new();

    // Holds these keys and releases the rest.
    public void Hold(params string[] keys) => held = new(keys);
}

public class InputAction(string name = null, string binding = null)
{
    readonly Dictionary<string, string> keys = new() { [""] = binding?.Split('/')[1] };
    bool on;

    /// <summary>
    /// The composite name is ignored: every composite reads as a 2D vector, whereas the Input
    /// System builds the named kind.
    /// </summary>
    public CompositeSyntax AddCompositeBinding(string composite) => new(this);
    public void Enable() => on = true;
    public void Disable() => on = false;
    public bool IsPressed() => Held("");
    public bool WasPressedThisFrame() => IsPressed() && !Keyboard.current.before.Contains(keys[""]);

    public T ReadValue<T>() => (T)(object)new Vector2(Axis("right", "left"), Axis("up", "down")).normalized;

    float Axis(string plus, string minus) => (Held(plus) ? 1 : 0) - (Held(minus) ? 1 : 0);
    bool Held(string part) => on && keys.TryGetValue(part, out var key) && Keyboard.current.held.Contains(key);

    public struct CompositeSyntax(InputAction action)
    {
        public CompositeSyntax With(string name, string binding) { action.keys[name] = binding.Split('/')[1]; return this; }
    }
}
