/*
 * Finds the 3x3 block of field boxes that covers the most of a given set of positions, then claims
 * it. Each candidate anchor point is tried with the mask in four quarter-turn orientations. The
 * orientation with the most hits wins for that anchor, and the best anchor wins overall.
 * grabResult then rebuilds the winning orientation from the stored turn count and marks the chosen
 * boxes busy. The mask array is shared state: it is rotated in place during every search, and four
 * turns bring it back to its starting offsets, which is what lets grabResult reproduce an
 * orientation.
 */
using System;
using System.Collections.Generic;

using m3core.v3.api;
using m3core.v3.game.cmp;

namespace m3core.v3.cmp {
  public class MaskFrobscottle {
    /// <summary>
    /// Offsets from the anchor point, starting as the 3x3 square (0,0) to (2,2); rotateMask rotates
    /// them in place.
    /// </summary>
    public PVector2[] mask;
    readonly int DEF_SIZE = 9;
    readonly int DEF_ROTATE = 4;
    /// <summary>
    /// Roughly pi/2. After rounding to integers it acts as an exact quarter turn for these small
    /// offsets, so (2,0) becomes (0,2) and (2,2) becomes (-2,2).
    /// </summary>
    const float ANGLE_ROTATE = 1.57f;


    /// <summary>
    /// Score of one anchor in one orientation. Hits are mask cells whose valid box lies on one of
    /// the input points; misses are cells with no valid box, and findMax does not compare them.
    /// </summary>
    private class MaskResult {
      public int numberOfHits;
      public int numberOfMisses;
      public int numberIteration;
      public PVector2 point;

      public MaskResult (PVector2 point) {
        this.point = point;
      }
    }

    public MaskFrobscottle () {
      mask = new PVector2[DEF_SIZE];

      mask[0] = new PVector2(0, 0);
      mask[1] = new PVector2(0, 1);
      mask[2] = new PVector2(0, 2);

      mask[3] = new PVector2(1, 0);
      mask[4] = new PVector2(1, 1);
      mask[5] = new PVector2(1, 2);

      mask[6] = new PVector2(2, 0);
      mask[7] = new PVector2(2, 1);
      mask[8] = new PVector2(2, 2);
    }

    public List<IBox> findMaskWithPoints (List<IBox> boxes, IField field) {
      List<PVector2> points = new List<PVector2>();

      for (int i = 0; i < boxes.Count; i++) {
        points.Add(boxes[i].position);
      }

      return findMaskWithPoints(points, field);
    }

    public List<IBox> findMaskWithPoints (List<IElement> elements, IField field) {
      List<PVector2> points = new List<PVector2>();

      for (int i = 0; i < elements.Count; i++) {
        points.Add(elements[i].parent.position);
      }

      return findMaskWithPoints(points, field);
    }


    /// <summary>
    /// Every point serves as an anchor in turn. At least one point is needed, because an empty list
    /// leaves findMax reading results[0] of an empty array, which throws.
    /// </summary>
    public List<IBox> findMaskWithPoints (List<PVector2> points, IField field) {
      MaskResult[] res = new MaskResult[points.Count];

      for (int i = 0; i < res.Length; i++) {
        res[i] = findMaskWithPoints(points[i], points, field);
      }

      MaskResult max = findMax(res);

      return grabResult(max, field);
    }

    /// <summary>
    /// Anchors are drawn at random and may repeat. Results are stored by attempt index, so
    /// numberAttempts must not exceed points.Count; unfilled slots stay null, and findMax treats
    /// the first null as the end.
    /// </summary>
    public List<IBox> findRandomMaskWithPoints (int numberAttempts, List<PVector2> points, IField field) {
      MaskResult[] res = new MaskResult[points.Count];

      System.Random rand = new System.Random();
      
        for (int i = 0; i < numberAttempts; i++) {
        res[i] = findMaskWithPoints(points[rand.Next(0, points.Count)], points, field);
      }
      
      MaskResult max = findMax(res);

      return grabResult(max, field);
    }



    private List<IBox> grabResult (MaskResult result, IField field) {
      List<IBox> elements = new List<IBox>();

      for (int i = 0; i < mask.Length; i++) {
        // Turns the starting offsets by numberIteration quarter turns, which reproduces the
        // orientation that was scored, since the search rotated the mask once per iteration.
        IBox box = getBox(field, rotatePVector(mask[i], ANGLE_ROTATE * result.numberIteration), result.point);

        if (box == null) {
          continue;
        }

        if (box.element != null) {
          // Marking these busy makes isValidBox reject them in later searches, so the same boxes
          // are not claimed twice.
          box.element.busy = true;
        }

        if (box.substrate != null) {
          box.substrate.busy = true;
        }
        
        elements.Add(box);
      }

      return elements;
    }

    /// <summary>
    /// Iteration i scores the mask after i quarter turns. The fourth rotateMask call returns the
    /// mask to its starting offsets for the next anchor.
    /// </summary>
    private MaskResult findMaskWithPoints (PVector2 point, List<PVector2> points, IField field) {
      MaskResult[] results = new MaskResult[DEF_ROTATE];

      for (int i = 0; i < DEF_ROTATE; i++) {
        results[i] = new MaskResult(point);
        results[i].numberIteration = i;

        for (int j = 0; j < mask.Length; j++) {
          IBox box = getBox(field, mask[j], point);

          if (box == null) {
            results[i].numberOfMisses++;
          }
          else if (points.Exists(p => p.Equals(box.position))) {
            results[i].numberOfHits++;
          }
        }

        rotateMask();
      }

      return findMax(results);
    }

    /// <summary>
    /// Keeps the highest hit count. On a tie the earlier entry stays, so a lower rotation or an
    /// earlier anchor wins. Scanning stops at the first null entry.
    /// </summary>
    private MaskResult findMax (MaskResult[] results) {
      if (results.Length == 1) {
        return results[0];
      }

      MaskResult max = results[0];

      for (int i = 1; i < results.Length; i++) {
        if (results[i] == null) {
          break;
        }

        if (max.numberOfHits < results[i].numberOfHits) {
          max = results[i];
        }
      }

      return max;
    }

    private void rotateMask () {
      for (int i = 0; i < mask.Length; i++) {
        mask[i] = rotatePVector(mask[i], ANGLE_ROTATE);
      }
    }

    private PVector2 rotatePVector (PVector2 vector, float radian) {
      // A zero angle skips the trigonometry and returns the same instance.
      if (radian == 0f) {
        return vector;
      }

      PVector2 rotate = PVector2.zero;

      rotate.i = (int) Math.Round(vector.i * Math.Cos(radian) - vector.j * Math.Sin(radian));
      rotate.j = (int) Math.Round(vector.i * Math.Sin(radian) + vector.j * Math.Cos(radian));

      return rotate;
    }

    private IBox getBox (IField field, PVector2 pos, PVector2 cordinar) {
      IBox box = field.getBox(cordinar.i + pos.i, cordinar.j + pos.j);

      if (isValidBox(box)) {
        return box;
      }

      return null;
    }

    /// <summary>
    /// A box counts if it holds an element that is inactive, not busy and removable, or if it has
    /// no element but a substrate that has at least one layer and is not busy.
    /// </summary>
    private bool isValidBox (IBox box) {
      if (box == null) {
        return false;
      }

      if (box.element != null && !box.element.active && !box.element.busy && box.element.property.remove) {
        return true;
      }

      if (box.element == null && box.substrate != null && box.substrate.numberLayer > 0 && !box.substrate.busy) {
        return true;
      }

      return false;
    }
  }
}
