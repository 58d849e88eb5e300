/*
 * Builds a check-box tree of one FM unit's cameras, grouped under the areas that contain them, and
 * reports which cameras the user has checked. Build makes the nodes, links each child to its
 * Parent and gives cameras their SortNum. Setting IsChecked pushes a definite value down to every
 * descendant and then recomputes each ancestor from its children. GetSelectedCameraData and
 * GetAreaTreeName read the checked cameras back out of the roots that Build returned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// カメラツリーの1ノード (an area or a camera) of UCCameraTreeView, with its check box state.
    /// Checking an area checks everything under it; an area shows null when only part of it is
    /// checked.
    /// </summary>
    public class CameraTreeNode : INotifyPropertyChanged
    {
        /// <summary>
        /// Every node starts unchecked; null is only ever reached through UpdateFromChildren, when
        /// an area's children disagree.
        /// </summary>
        private bool? _isChecked = false;

        public CameraTreeNode(string name, Guid guid, bool isCamera)
        {
            Name = name;
            Guid = guid;
            IsCamera = isCamera;
            Children = new List<CameraTreeNode>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>表示名</summary>
        public string Name { get; private set; }

        /// <summary>エンティティのGUID</summary>
        public Guid Guid { get; private set; }

        /// <summary>カメラかどうか (else an area)</summary>
        public bool IsCamera { get; private set; }

        /// <summary>表示順 (cameras: 1-based, in tree order)</summary>
        public int SortNum { get; private set; }

        /// <summary>親ノード (null at the root)</summary>
        public CameraTreeNode Parent { get; private set; }

        /// <summary>子ノード</summary>
        public List<CameraTreeNode> Children { get; private set; }

        /// <summary>チェック状態 (null: an area partly checked)</summary>
        public bool? IsChecked
        {
            get { return _isChecked; }
            set { SetIsChecked(value, true, true); }
        }

        private void SetIsChecked(bool? value, bool updateChildren, bool updateParent)
        {
            // The guard cuts off redundant PropertyChanged events, and it ends the upward walk at
            // the first ancestor whose state does not change.
            if (value == _isChecked)
            {
                return;
            }
            _isChecked = value;
            // A null value is not pushed down, so marking an area as partial leaves its children
            // as they are.
            if (updateChildren && value.HasValue)
            {
                foreach (CameraTreeNode child in Children)
                {
                    // Children are updated with updateParent false, so this node is recomputed
                    // once at the end rather than once per child.
                    child.SetIsChecked(value, true, false);
                }
            }
            if (updateParent && Parent != null)
            {
                Parent.UpdateFromChildren();
            }
            // The event fires after the subtree and the ancestors have been updated, so ancestors
            // raise their events before this node does.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("IsChecked"));
            }
        }

        private void UpdateFromChildren()
        {
            // The first child sets the state and any child that differs turns it to null. For
            // example, [true, true] gives true, [true, false] gives null, and [null, true] gives
            // null.
            bool? state = null;
            for (int i = 0; i < Children.Count; i++)
            {
                if (i == 0)
                {
                    state = Children[i].IsChecked;
                }
                else if (state != Children[i].IsChecked)
                {
                    state = null;
                    break;
                }
            }
            // updateChildren is false so the derived state does not overwrite the children it was
            // computed from.
            SetIsChecked(state, false, true);
        }

        #region ツリー作成

        /// <summary>
        /// Builds the tree of an FM unit's cameras: with areas, each area (sub-areas first) holds
        /// those of the unit's cameras it contains and the cameras in no area follow at the root;
        /// without, the cameras alone. Empty areas are left out.
        /// </summary>
        public static List<CameraTreeNode> Build(IEngine sdk, FMUnit unit, bool useArea)
        {
            List<Camera> cameras = new List<Camera>();
            if (unit != null)
            {
                // Children that are not cameras are skipped, and a camera listed twice is kept
                // once.
                foreach (Guid guid in unit.HierarchicalChildren)
                {
                    Camera camera = sdk.GetEntity(guid) as Camera;
                    if (camera != null && !cameras.Contains(camera))
                    {
                        cameras.Add(camera);
                    }
                }
            }

            List<CameraTreeNode> roots = new List<CameraTreeNode>();
            HashSet<Guid> inArea = new HashSet<Guid>();
            if (useArea)
            {
                List<Entity> areas = sdk.GetEntity(EntityType.Area);
                // An area that is a child of another area is not a root; it is reached by
                // recursing through its parent.
                HashSet<Guid> subAreas = new HashSet<Guid>(areas.SelectMany(a => a.HierarchicalChildren));
                foreach (Entity area in areas.Where(a => !subAreas.Contains(a.Guid)))
                {
                    // Each root gets a fresh path, while inArea is shared by all roots and gathers
                    // every camera placed under any area.
                    CameraTreeNode node = BuildArea(sdk, area, cameras, inArea, new HashSet<Guid>());
                    if (node != null)
                    {
                        roots.Add(node);
                    }
                }
            }
            // When useArea is false, inArea stays empty and every camera of the unit becomes a
            // root node.
            foreach (Camera camera in cameras.Where(c => !inArea.Contains(c.Guid)))
            {
                roots.Add(new CameraTreeNode(camera.Name, camera.Guid, true));
            }

            int sortNum = 0;
            // Numbering runs depth-first in list order. For roots [AreaA{cam1, cam2}, cam3], the
            // cameras get 1, 2 and 3. A camera under two areas has two nodes, and each gets its
            // own number.
            Number(roots, ref sortNum);
            return roots;
        }

        private static CameraTreeNode BuildArea(IEngine sdk, Entity area, List<Camera> cameras, HashSet<Guid> inArea, HashSet<Guid> path)
        {
            // path holds the areas on the current descent, so an area that contains itself,
            // directly or through others, yields null instead of recursing forever.
            if (!path.Add(area.Guid))
            {
                return null;
            }
            CameraTreeNode node = new CameraTreeNode(area.Name, area.Guid, false);
            foreach (Guid guid in area.HierarchicalChildren)
            {
                Entity child = sdk.GetEntity(guid);
                CameraTreeNode childNode = null;
                if (child is Area)
                {
                    childNode = BuildArea(sdk, child, cameras, inArea, path);
                }
                else if (child is Camera && cameras.Contains((Camera)child))
                {
                    childNode = new CameraTreeNode(child.Name, child.Guid, true);
                    inArea.Add(child.Guid);
                }
                if (childNode != null)
                {
                    childNode.Parent = node;
                    node.Children.Add(childNode);
                }
            }
            // The area is taken off the path so that it can still be built under a different
            // branch.
            path.Remove(area.Guid);
            // An area with no kept cameras is dropped, including one whose sub-areas were all
            // dropped.
            return node.Children.Count > 0 ? node : null;
        }

        private static void Number(List<CameraTreeNode> nodes, ref int sortNum)
        {
            foreach (CameraTreeNode node in nodes)
            {
                if (node.IsCamera)
                {
                    node.SortNum = ++sortNum;
                }
                Number(node.Children, ref sortNum);
            }
        }

        #endregion

        #region 選択情報

        /// <summary>The checked cameras in tree order (a camera under two areas once).</summary>
        public static List<CameraTreeNode> GetCheckedCameras(IEnumerable<CameraTreeNode> nodes)
        {
            List<CameraTreeNode> result = new List<CameraTreeNode>();
            CollectChecked(nodes, result);
            return result;
        }

        private static void CollectChecked(IEnumerable<CameraTreeNode> nodes, List<CameraTreeNode> result)
        {
            foreach (CameraTreeNode node in nodes)
            {
                // Duplicates are matched by Guid and the first node in tree order is kept, so its
                // SortNum and Parent are the ones reported. Checking one node of a camera does not
                // check its other nodes.
                if (node.IsCamera && node.IsChecked == true && !result.Any(n => n.Guid == node.Guid))
                {
                    result.Add(node);
                }
                CollectChecked(node.Children, result);
            }
        }

        /// <summary>
        /// 選択カメラ情報: a TreeInfo per checked camera (guid as the face server's sect_camera
        /// takes it, name, tree order, and the area holding it or "").
        /// </summary>
        public static ArrayList GetSelectedCameraData(IEnumerable<CameraTreeNode> nodes)
        {
            ArrayList list = new ArrayList();
            foreach (CameraTreeNode node in GetCheckedCameras(nodes))
            {
                // areaName is only the direct parent's name, so a camera in a sub-area reports the
                // sub-area.
                list.Add(new TreeInfo
                {
                    guid = node.Guid.ToString(),
                    dispName = node.Name,
                    sortNum = node.SortNum,
                    areaName = node.Parent == null ? "" : node.Parent.Name,
                });
            }
            return list;
        }

        /// <summary>選択エリア名: the areas holding checked cameras, in tree order, joined by ", ".</summary>
        public static string GetAreaTreeName(IEnumerable<CameraTreeNode> nodes)
        {
            // Cameras at the root add no name, and Distinct keeps first-seen order. For example,
            // checked cameras in A, A and B give "A, B".
            return string.Join(", ", GetCheckedCameras(nodes).Where(n => n.Parent != null).Select(n => n.Parent.Name).Distinct().ToArray());
        }

        #endregion
    }
}
