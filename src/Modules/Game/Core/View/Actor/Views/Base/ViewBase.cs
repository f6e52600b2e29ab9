/*
 * Stores child GameActor objects in a lazily created map keyed by integer, which subclasses read
 * and write by key; Clear empties the map before the base clear, and Release runs Clear before the
 * base release.
 */
using System.Collections.Generic;
using Modules.Game.Core.Data.Types.Const.Actor.View;
using Modules.Game.Core.View.Actor.Base;

namespace Modules.Game.Core.View.Actor.Views.Base
{
    public abstract class ViewBase : GameActor
    {
        protected Dictionary<int, GameActor> _properties;
        protected ViewBase() { }
        protected Dictionary<int, GameActor> GetProperties()
        {
            // The map is allocated on first access with capacity ViewInitialPropsCount, so a view
            // that never touches properties allocates no map.
            return _properties ?? (_properties = new Dictionary<int, GameActor>(ViewProperties.ViewInitialPropsCount));
        }
        protected GameActor GetProperty(int key)
        {
            var properties = GetProperties();
            // A missing key yields null instead of throwing.
            properties.TryGetValue(key, out var property);
            return property;
        }
        protected void SetProperty(int key, GameActor propertyActor)
        {
            var properties = GetProperties();
            if (properties.ContainsKey(key))
            {
                properties[key] = propertyActor;
            }
            else
            {
                properties.Add(key, propertyActor);
            }
        }
        public override void Clear()
        {
            _properties?.Clear();
            base.Clear();
        }
        protected override void Release()
        {
            Clear();
            base.Release();
        }
    }
}
