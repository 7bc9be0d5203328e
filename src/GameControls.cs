/*
 * Builds one keyboard layout of the same three actions for each player: Move as a 2D vector
 * composite of four keys, plus Swim and Throw on one key each. Enable and Disable switch all six
 * actions together, and the actions read nothing until they are enabled.
 */
using UnityEngine.InputSystem;

// Both players' Input System actions.
public class GameControls
{
    public class PlayerActions
    {
        public InputAction Move = new InputAction("Move"), Swim, Throw;

        /// <summary>
        /// Each key name is appended to "&lt;Keyboard&gt;/", so it must be an Input System key name
        /// such as "space" or "rightCtrl".
        /// </summary>
        public PlayerActions(string up, string down, string left, string right, string swim, string throwKey)
        {
            Move.AddCompositeBinding("2DVector")
                .With("up", "<Keyboard>/" + up)
                .With("down", "<Keyboard>/" + down)
                .With("left", "<Keyboard>/" + left)
                .With("right", "<Keyboard>/" + right);
            Swim = new InputAction("Swim", binding: "<Keyboard>/" + swim);
            Throw = new InputAction("Throw", binding: "<Keyboard>/" + throwKey);
        }

        public void Enable() { Move.Enable(); Swim.Enable(); Throw.Enable(); }
        public void Disable() { Move.Disable(); Swim.Disable(); Throw.Disable(); }
    }

    public PlayerActions Player1 = new PlayerActions("w", "s", "a", "d", "space", "e");
    public PlayerActions Player2 = new PlayerActions("upArrow", "downArrow", "leftArrow", "rightArrow", "rightCtrl", "rightShift");

    public void Enable() { Player1.Enable(); Player2.Enable(); }
    public void Disable() { Player1.Disable(); Player2.Disable(); }
}
