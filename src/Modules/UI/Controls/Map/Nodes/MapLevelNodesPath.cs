/*
 * Manages a fixed, serialized pool of level nodes along a map path. Add takes the next unused node
 * in array order, sets it up, hooks its click, activates it and advances _length. Clear unhooks,
 * clears and deactivates every node in the pool and resets _length to zero. Clicks from any added
 * node are re-raised through LevelNodeClicked, so listeners subscribe once to the path rather than
 * to each node.
 */
using System;
using System.Collections.Generic;
using Modules.App.Domain;
using Modules.App.Services.Facebook;
using Modules.UI.Base;
using UnityEngine;

namespace Modules.UI.Controls.Map.Nodes
{
    public class MapLevelNodesPath : UIViewBase
    {
        #region Fields

        [SerializeField]
        private MapLevelNode[] _levelsNodes;

        /// <summary>
        /// The number of nodes handed out by Add since the last Clear, which is also the index of
        /// the next node to use. Adding past the pool size fails in GetLevelNode with an index
        /// error.
        /// </summary>
        private int _length;

        #endregion

        #region Events

        public event Action<MapLevelNode> LevelNodeClicked;

        #endregion

        #region Props

        /// <summary>
        /// This is the pool size, not the count of active nodes; that count is _length.
        /// </summary>
        public int TotalCount { get { return _levelsNodes == null ? 0 : _levelsNodes.Length; } }

        #endregion

        #region Public methods

        public MapLevelNode GetLevelNode(int index)
        {
            return _levelsNodes[index];
        }

        public MapLevelNode GetFirstLevelNode()
        {
            return _levelsNodes[0];
        }

        /// <summary>
        /// Returns the most recently added node. With _length at zero the index is -1 and the
        /// lookup throws.
        /// </summary>
        public MapLevelNode GetLastLevelNode()
        {
            return _levelsNodes[_length - 1];
        }

        /// <summary>
        /// Searches the whole pool, including inactive nodes, and returns the first match or null.
        /// An inactive node keeps the LevelNumber from its last Setup, because Clear does not reset
        /// it.
        /// </summary>
        public MapLevelNode GetLevelOfNumber(int number)
        {
            MapLevelNode result = null;
            for (int i = 0; i < TotalCount; i++)
            {
                if (_levelsNodes[i].LevelNumber == number)
                {
                    result = _levelsNodes[i];
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// For example, after two Adds _length is 2, so the next call sets up _levelsNodes[2] and
        /// leaves _length at 3.
        /// </summary>
        public MapLevelNode Add(Level level, List<FBFriend> users)
        {
            var levelNode = GetLevelNode(_length);
            levelNode.Setup(level, users);
            levelNode.Clicked += MapLevelNode_Clicked;

            levelNode.gameObject.SetActive(true);
            _length++;

            return levelNode;
        }

        public void Clear()
        {
            for (int i = 0, length = _levelsNodes.Length; i < length; i++)
            {
                var mapLevelNode = _levelsNodes[i];

                // Each Add attaches one handler per node, and removing it here keeps the count
                // balanced. Otherwise a reused node would raise LevelNodeClicked twice per click.
                mapLevelNode.Clicked -= MapLevelNode_Clicked;
                mapLevelNode.Clear();
                mapLevelNode.gameObject.SetActive(false);
            }

            _length = 0;
        }

        #endregion

        #region Private methods

        private void MapLevelNode_Clicked(MapLevelNode mapLevelNode)
        {
            OnLevelNodeClicked(mapLevelNode);
        }

        #endregion

        #region Events handlers

        private void OnLevelNodeClicked(MapLevelNode mapLevelNode)
        {
            if (LevelNodeClicked != null)
            {
                LevelNodeClicked(mapLevelNode);
            }
        }

        #endregion
    }
}
