/*
 * Tests build the search pages' camera tree from ListEngine, an IEngine fake that answers entity
 * lookups from an in-memory list. The constructor makes Building, holding Entrance, Floor 1 and a
 * camera of another unit, and Floor 1, holding Hall. The FM unit holds Roof, Hall and Entrance, so
 * "Other unit's" sits in an area but is not one of the unit's cameras. Each test calls
 * CameraTreeNode.Build with areas shown or not, changes IsChecked on some nodes, and checks the
 * resulting tri-state values, GetAreaTreeName and the TreeInfo items from GetSelectedCameraData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using Xunit;

namespace CALRIVEX.control.GUI.FMPanel.Tests
{
    /// <summary>The camera tree of the search pages: which cameras show, and what the checked ones give the search.</summary>
    public class CameraTreeNodeTests
    {
        /// <summary>An engine over a list of entities.</summary>
        private class ListEngine : IEngine
        {
            public readonly List<Entity> Entities = new List<Entity>();

            /// <summary>
            /// None of these events is raised here; they exist only because IEngine declares them.
            /// </summary>
            public event EventReceivedHandler EventReceived;
            public event LoggedOnEventHandler LoggedOn;
            public event LoggedOffEventHandler LoggedOff;
            public event EntityInvalidatedEventHandler EntityInvalidated;

            public List<Entity> GetEntity(EntityType cnf)
            {
                // Filters by entity type; an empty list comes back when none match.
                return Entities.Where(e => e.EntityType == cnf).ToList();
            }

            public Entity GetEntity(Guid id)
            {
                // An unknown Guid gives null.
                return Entities.FirstOrDefault(e => e.Guid == id);
            }

            public TransactionManager TransactionManager { get; set; }
            public ReportManager ReportManager { get; set; }
            public ActionManager ActionManager { get; set; }
            public int LangType { get; set; }
            public int DayType { get; set; }
            public int TimeType { get; set; }

            /// <summary>
            /// Each entity gets a fresh Guid, and only its children's Guids are stored, so every
            /// child must be added before its parent.
            /// </summary>
            public T Add<T>(T entity, string name, params Entity[] children) where T : Entity
            {
                entity.Guid = Guid.NewGuid();
                entity.Name = name;
                entity.HierarchicalChildren.AddRange(children.Select(c => c.Guid));
                Entities.Add(entity);
                return entity;
            }
        }

        private readonly ListEngine engine = new ListEngine();
        private readonly Camera entrance;
        private readonly Camera hall;
        private readonly Camera roof;
        private readonly Camera other;
        private readonly FMUnit unit;

        public CameraTreeNodeTests()
        {
            entrance = engine.Add(new Camera(), "Entrance");
            hall = engine.Add(new Camera(), "Hall");
            roof = engine.Add(new Camera(), "Roof");
            other = engine.Add(new Camera(), "Other unit's");
            // Hall was added first, so its Guid exists when Floor 1 records it.
            Area floor = engine.Add(new Area(), "Floor 1", hall);
            engine.Add(new Area(), "Building", entrance, floor, other);
            // The unit lists Roof first, which decides the order when areas are left out.
            unit = engine.Add(new FMUnit(), "FM 1", roof, hall, entrance);
        }

        [Fact]
        public void CheckingAnAreaSelectsTheUnitsCamerasUnderItInTreeOrder()
        {
            // With areas shown, the areas come first at the root, so tree[0] is Building.
            List<CameraTreeNode> tree = CameraTreeNode.Build(engine, unit, true);
            CameraTreeNode building = tree[0];

            // Checking an area is expected to check every node beneath it.
            building.IsChecked = true;

            List<TreeInfo> selected = CameraTreeNode.GetSelectedCameraData(tree).Cast<TreeInfo>().ToList();
            // "Other unit's" is under Building but not the unit's, so only two cameras come back,
            // in tree order: Entrance directly under Building, then Hall under Floor 1, numbered 1
            // and 2.
            Assert.Equal(new[] { entrance.Guid.ToString(), hall.Guid.ToString() }, selected.Select(t => t.guid));
            Assert.Equal(new[] { "Entrance", "Hall" }, selected.Select(t => t.dispName));
            Assert.Equal(new[] { 1, 2 }, selected.Select(t => t.sortNum));
            // Each camera's areaName is the nearest area holding it.
            Assert.Equal(new[] { "Building", "Floor 1" }, selected.Select(t => t.areaName));
            // a camera in no area stands at the root, after the areas
            Assert.Equal("Roof", tree[1].Name);
            // Roof, a loose camera, continues the numbering after the area cameras, at 3.
            Assert.Equal(3, tree[1].SortNum);
        }

        [Fact]
        public void AnAreaPartlyCheckedShowsNullAndNamesOnlyTheAreasInUse()
        {
            List<CameraTreeNode> tree = CameraTreeNode.Build(engine, unit, true);
            CameraTreeNode building = tree[0];
            building.IsChecked = true;

            // Children[0] is Entrance; unchecking it leaves Floor 1 checked, so Building has mixed
            // children.
            building.Children[0].IsChecked = false;
            tree[1].IsChecked = true;

            Assert.Null(building.IsChecked);
            Assert.Equal(true, building.Children[1].IsChecked);
            // Building is only partly checked, so only the fully checked Floor 1 is named.
            Assert.Equal("Floor 1", CameraTreeNode.GetAreaTreeName(tree));
            List<TreeInfo> selected = CameraTreeNode.GetSelectedCameraData(tree).Cast<TreeInfo>().ToList();
            Assert.Equal(new[] { "Hall", "Roof" }, selected.Select(t => t.dispName));
            // Roof lies in no area, and its areaName is expected to be the empty string rather
            // than null.
            Assert.Equal("", selected[1].areaName);
        }

        [Fact]
        public void WithoutAreasTheUnitsCamerasStandAlone()
        {
            // Without areas the cameras follow the unit's own child order, Roof, Hall, Entrance,
            // and "Other unit's" is absent.
            List<CameraTreeNode> tree = CameraTreeNode.Build(engine, unit, false);

            Assert.Equal(new[] { "Roof", "Hall", "Entrance" }, tree.Select(n => n.Name));
            Assert.All(tree, n => Assert.True(n.IsCamera));
        }
    }
}
