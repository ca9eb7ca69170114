/*
 * Contract for UI selectables that add a disabled-highlighted visual state, a flag for each
 * direction of automatic navigation, and a cancel event.
 */
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityEngine;

namespace Rewired.UI.ControlMapper {
    public interface ICustomSelectable : ICancelHandler {
        Sprite disabledHighlightedSprite { get; set; } // Transition.SpriteSwap DisabledHighlighted sprite.
        Color disabledHighlightedColor { get; set; } // Transition.ColorTint uses this if colors are disabled.
        string disabledHighlightedTrigger { get; set; } // Transition.Animation DisabledHighlighted trigger.
        bool autoNavUp { get; set; }
        bool autoNavDown { get; set; }
        bool autoNavLeft { get; set; }
        bool autoNavRight { get; set; }

        /// <summary>
        /// Implementers also receive OnCancel as an ICancelHandler; when CancelEvent fires is up to
        /// each implementer.
        /// </summary>
        event UnityAction CancelEvent;
    }
}
