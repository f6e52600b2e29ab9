/*
 * Builds and keeps up to date the on-screen view of a board element. A view actor is fetched,
 * labeled, optionally bound to the element id, then filled with sprite layers chosen from the
 * element's property list. The first property picks one of three mutually exclusive base layers
 * (gem, bottom row, hindrance blocker) and removes the other two. A second property, when present,
 * adds a lock or freeze overlay. Each Set method removes the old layer before attaching a new one,
 * and GetView uses the binding to find a view again from an element id.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Types.Const.Entity;
using Modules.Game.Core.Data.Types.Const.Layer;
using Modules.Game.Core.Service.Base;
using Modules.Game.Core.View.Actor.Base.Sprites;
using Modules.Game.Core.View.Actor.Extensions;
using Modules.Game.Core.View.Actor.Views;
using m3core.v3.cmp;
using m3core.v3.game.api;
using m3core.v3.type;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Modules.Game.Core.Service.View {
    public class ElementViewProviderService : ServiceBase {

        public ElementViewProviderService(GameContext gameContext) : base(gameContext) { }

        /// <summary>
        /// The label is set before binding because the binding is keyed by view.Label, and GetView
        /// searches under EntityLabels.ElementActor. With autoBinding false, GetView returns null
        /// for this element.
        /// </summary>
        public ElementView CreateView(GElement element, bool autoPosition = true, bool autoBinding = true) {
            var view = _actorProviderService.GetElementView();
            view.SetLabel(EntityLabels.ElementActor);
            if (autoBinding) {
                _bindingService.AddBinding(view.Label, element.id, view.Id);
            }
            UpdateView(view, element, autoPosition);
            return view;
        }

        public ElementView UpdateView(ElementView view, GElement element, bool autoPosition = true) {
            var properties = element.properties;
            // Index 0 is read without a count check, so every element passed in must carry at
            // least one property.
            var property = properties[0];
            // A first-property type not listed here matches no case, which leaves whatever base
            // layers the view already has untouched.
            switch (property.type) {
                case TypeElement.JEWEL:
                case TypeElement.TROGGLEHUMPERS:
                    RemoveViewBottomRow(view, false);
                    RemoveViewHindranceBlocker(view, false);
                    SetViewGem(view, element.color, element.power, property);
                    break;
                case TypeElement.GRAB:
                case TypeElement.GRAB_1:
                case TypeElement.GRAB_2:
                case TypeElement.GRAB_3:
                    RemoveViewGem(view, false);
                    RemoveViewHindranceBlocker(view, false);
                    SetViewBottomRow(view, element.color, element.power, property);
                    break;
                case TypeElement.STONE:
                case TypeElement.PLAGUE:
                case TypeElement.STOPPER:
                    RemoveViewGem(view, false);
                    RemoveViewBottomRow(view, false);
                    SetViewHindranceBlocker(view, element.color, element.power, property);
                    break;
            }
            // Only a second property with type LOCKED or FREEZE changes the overlays, and each
            // case touches only its own overlay. For example, updating to LOCKED keeps an existing
            // freeze sprite. Both overlays are cleared only when the element has a single
            // property.
            if (properties.Count > 1) {
                var property1 = properties[1];
                switch (property1.type) {
                    case TypeElement.LOCKED:
                        SetViewHindranceLock(view, element.color, element.power, property1);
                        break;
                    case TypeElement.FREEZE:
                        SetViewHindranceFreeze(view, element.color, element.power, property1);
                        break;
                }
            } else {
                RemoveViewHindranceLock(view, false);
                RemoveViewHindranceFreeze(view, false);
            }
            // The grid position is converted at the Default sorting depth. The per-layer depth is
            // applied separately to each sprite in AddToView.
            if (autoPosition) {
                PVector2 position = element.position;
                Vector3 localPosition = _gridService.GetPosition(position, SortingLayers.Default);
                view.SetLocalPosition(localPosition);
            }
            return view;
        }

        // ---------------------------------------------------------------------
        // Set View
        // ---------------------------------------------------------------------

        public void SetViewGem(ElementView view, int color, TypePower typePower, GEProperty property) {
            // Clearing first keeps at most one gem sprite attached. Without it, the previous
            // sprite would stay in the container after the view's reference was overwritten.
            RemoveViewGem(view, false);
            SpriteActor element = _actorProviderService.GetElement(color, typePower, property.type, property.numberLayer);
            if (element != null) {
                view.SetGem(element);
                AddToView(view, element, SortingLayers.ElementGem);
            }
        }

        public void SetViewBottomRow(ElementView view, int color, TypePower typePower, GEProperty property) {
            RemoveViewBottomRow(view, false);
            var actor = _actorProviderService.GetBottomRow();
            // The previous bottom row was already removed above, so a null result leaves the view
            // with no bottom row at all. The same holds in the other Set methods.
            if (actor != null) {
                view.SetBottomRow(actor);
                AddToView(view, actor, SortingLayers.ElementGem);
            }
        }

        /// <summary>
        /// Blockers are drawn at their own depth, while gems and bottom rows share the ElementGem
        /// depth.
        /// </summary>
        public void SetViewHindranceBlocker(ElementView view, int color, TypePower typePower, GEProperty property) {
            RemoveViewHindranceBlocker(view, false);
            SpriteActor element = _actorProviderService.GetElement(color, typePower, property.type, property.numberLayer);
            if (element != null) {
                view.SetHindranceBlocker(element);
                AddToView(view, element, SortingLayers.ElementHindranceBlocker);
            }
        }

        public void SetViewHindranceLock(ElementView view, int color, TypePower typePower, GEProperty property) {
            RemoveViewHindranceLock(view, false);
            SpriteActor element = _actorProviderService.GetElement(color, typePower, property.type, property.numberLayer);
            if (element != null) {
                view.SetHindranceLock(element);
                AddToView(view, element, SortingLayers.ElementHindranceLock);
            }
        }

        public void SetViewHindranceFreeze(ElementView view, int color, TypePower typePower, GEProperty property) {
            RemoveViewHindranceFreeze(view, false);
            SpriteActor element = _actorProviderService.GetElement(color, typePower, property.type, property.numberLayer);
            if (element != null) {
                view.SetHindranceFreeze(element);
                AddToView(view, element, SortingLayers.ElementHindranceFreeze);
            }
        }

        // ---------------------------------------------------------------------
        // Remove View
        // ---------------------------------------------------------------------

        public void RemoveViewGem(ElementView view, bool immediate) {
            // A missing gem makes this a no-op, which lets UpdateView call every Remove method
            // without knowing the view's current layers.
            var sprite = view.Gem;
            if (sprite == null) {
                return;
            }
            // The view's reference is cleared before the actor is removed, so the view never keeps
            // pointing to an actor that has been handed back for removal.
            view.SetGem(null);
            _actorManagerService.Remove(sprite, immediate);
        }

        public void RemoveViewBottomRow(ElementView view, bool immediate) {
            var actor = view.BottomRow;
            if (actor == null) {
                return;
            }
            view.SetBottomRow(null);
            _actorManagerService.Remove(actor, immediate);
        }

        public void RemoveViewHindranceBlocker(ElementView view, bool immediate) {
            var sprite = view.HindranceBlocker;
            if (sprite == null) {
                return;
            }
            view.SetHindranceBlocker(null);
            _actorManagerService.Remove(sprite, immediate);
        }

        /// <summary>
        /// Unlike the three Remove methods above, lock and freeze default to non-immediate removal,
        /// so callers may omit the flag.
        /// </summary>
        public void RemoveViewHindranceLock(ElementView view, bool immediate = false) {
            var sprite = view.HindranceLock;
            if (sprite == null) {
                return;
            }
            view.SetHindranceLock(null);
            _actorManagerService.Remove(sprite, immediate);
        }

        public void RemoveViewHindranceFreeze(ElementView view, bool immediate = false) {
            var sprite = view.HindranceFreeze;
            if (sprite == null) {
                return;
            }
            view.SetHindranceFreeze(null);
            _actorManagerService.Remove(sprite, immediate);
        }

        // ---------------------------------------------------------------------
        // Get/Remove View
        // ---------------------------------------------------------------------

        public ElementView GetView(GElement element) {
            return GetView(element.id);
        }

        /// <summary>
        /// The binding maps element id to view id. The second lookup then resolves that id to a
        /// live actor.
        /// </summary>
        public ElementView GetView(int elementId) {
            ElementView view = null;
            int viewId;
            bool hasBinding = _bindingService.TryGetBindingByFirst(EntityLabels.ElementActor, elementId, out viewId);
            if (hasBinding) {
                // The 'as' cast yields null if the bound id now belongs to an actor that is not an
                // ElementView. So a null result means either no binding or no matching view.
                view = _actorManagerService.FindFirstById(viewId) as ElementView;
            }
            return view;
        }

        /// <summary>
        /// Only the view actor is passed to the actor manager. The element-to-view binding made in
        /// CreateView is not touched here.
        /// </summary>
        public void RemoveView(ElementView view, bool immediate = false) {
            _actorManagerService.Remove(view, immediate);
        }

        // ---------------------------------------------------------------------
        // Helper Methods
        // ---------------------------------------------------------------------

        private void AddToView(ElementView view, Modules.Game.Core.View.Actor.Base.GameActor actor, float sortingLayer) {
            // The layer constant is used directly as the local z value, giving each layer type a
            // fixed depth inside the view.
            actor.SetLocalZ(sortingLayer);
            _actorContainerService.AddToContainer(view, actor, true, true, false);
        }

    }
}
