/*
 * Snapshots and restores game state held by CoreLogic: a cloned target, every field box copied
 * into a flat array, and the deletion shape containers reduced to a mask plus box positions.
 * applyMementoField writes this back and gives the core a fresh clone of the target, so the same
 * snapshot can be applied more than once.
 */
using System.Collections.Generic;

using m3core.v3.api;
using m3core.v3.game;
using m3core.v3.game.cmp;
using m3core.v3.impl;
using m3core.v3.type;

namespace m3core.v3.cmp {
  public class MementoField {
    public Target target;
    public SGBox[] field;
    public List<SGShapeContainer> cacheMShape;

    public MementoField (CoreLogic core)
    {
      target = core.target.CloneTarget();
      createField(core.field);
      cloneShapeContainer(core);
    }

    public void applyMementoField (CoreLogic core) {
      core.setTarget(target.Clone());
      applyField(core.field);
      applyShapeContainer(core);
    }

    void cloneShapeContainer (CoreLogic core)
    {
      // If the containers are null or empty, cacheMShape stays null, so restoring sets the core's
      // list to null rather than to an empty list.
      if (core.sDeletionMatches.shapeContainers != null && core.sDeletionMatches.shapeContainers.Count > 0) {
        cacheMShape = new List<SGShapeContainer>();
        List<MShapeContainer> containers = core.sDeletionMatches.shapeContainers;

        for (int i = 0; i < containers.Count; i++) {
          SGShapeContainer container = new SGShapeContainer();
          container.mask = containers[i].mask;
          container.pos = new PVector2[containers[i].elements.Length];

          for (int j = 0; j < container.pos.Length; j++) {
            // Only positions are kept, so a restore looks up whichever boxes sit at those
            // positions at that time.
            container.pos[j] = new PVector2(containers[i].elements[j].position);
          }

          cacheMShape.Add(container);
        }
      }
    }

    void createField (IField field)
    {
      // Row-major layout: box [i, j] goes to index i * size.j + j, so [1, 2] on a field with
      // size.j of 4 lands at index 6.
      this.field = new SGBox[field.size.i * field.size.j];

      for (int i = 0, n = 0; i < field.size.i; i++) {
        for (int j = 0; j < field.size.j; j++, n++) {
          this.field[n] = new SGBox(field.boxes[i, j], true);
        }
      }
    }

    /// <summary>
    /// The field must have the same size as when the snapshot was taken, because indices are
    /// matched by walking the boxes in the same order.
    /// </summary>
    void applyField (IField field)
    {
      for (int i = 0, n = 0; i < field.size.i; i++) {
        for (int j = 0; j < field.size.j; j++, n++) {
          this.field[n].applyConfigs(field.boxes[i, j], true);
        }
      }
    }

    void applyShapeContainer (CoreLogic core)
    {
      if (cacheMShape == null) {
        core.sDeletionMatches.shapeContainers = null;
      } else if (cacheMShape.Count >= 0) {
        core.sDeletionMatches.shapeContainers = new List<MShapeContainer>();

        for (int i = 0; i < cacheMShape.Count; i++) {
          SGShapeContainer container = cacheMShape[i];
          MShapeContainer convert = new MShapeContainer();
          convert.mask = container.mask;
          convert.elements = new IBox[container.pos.Length];

          for (int j = 0; j < convert.elements.Length; j++) {
            convert.elements[j] = core.field.getBox(container.pos[j]);
          }

          core.sDeletionMatches.shapeContainers.Add(convert);
        }
      }
    }
  }
}
