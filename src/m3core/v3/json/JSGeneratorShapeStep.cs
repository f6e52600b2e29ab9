/*
 * Builds a fixed catalogue of thirty board-pattern masks and hands it out either as MShapeStep
 * objects or as one JSON string. generateArrayMasksJsonConfig calls generateArrayMasks. That
 * method calls one private factory per slot and stores each result at a fixed index. The JSON text
 * is that array passed through Newtonsoft's JsonConvert with default settings. The class has no
 * fields, so every call builds fresh objects and no two results share an MShapeStep or MShapeItem.
 * Each factory sets a step's flags, priority and start direction, then fills its mask array with
 * MShapeItem cells placed by PVector2 offsets from a start cell at (0, 0).
 */
using Newtonsoft.Json;

using m3core.v3.type;
using m3core.v3.cmp;

namespace m3core.v3.json
{
	/// <summary>
	/// Holds no state, and its only entry points are the two public generate methods.
	/// </summary>
	public class JSGeneratorShapeStep
	{
		/// <summary>
		/// There is nothing to prepare, because every mask is built on demand inside the generate
		/// calls.
		/// </summary>
		public JSGeneratorShapeStep()
		{
		}
		/// <summary>
		/// Serializes a newly built array into one JSON array of thirty objects, in the same index
		/// order. Which members appear depends on how MShapeStep and MShapeItem expose them to the
		/// serializer. Each call rebuilds every mask before serializing.
		/// </summary>
		public string generateArrayMasksJsonConfig()
		{
			return JsonConvert.SerializeObject(generateArrayMasks());
		}
		/// <summary>
		/// Fills thirty slots in a fixed layout. Indexes 0 to 17 hold two-cell combo masks made
		/// from booster pairs, and 18 to 29 hold pattern masks. Every slot is assigned, so the
		/// result has no null entries. Index order is not priority order: the block masks at 28 and
		/// 29 are ABOVE_AVERAGE but follow the LOW three-in-a-line masks at 24 to 27, so an index
		/// cannot stand in for a priority.
		/// </summary>
		public MShapeStep[] generateArrayMasks() {
			// The length 30 must equal the number of assignments below. Adding a mask means
			// raising it and using a new index. Moving an existing mask also moves its position in
			// the JSON output.
			MShapeStep[] arrayShapeTmp = new MShapeStep[30];
			// Slots 0 to 8 pair a super or cluster-bomb booster at the start cell with a second
			// cell: a plain jewel, a second booster, or a TROGGLEHUMPERS element at slots 7 and 8.
			arrayShapeTmp[0] = createSuperBooster();
			arrayShapeTmp[1] = createClusterBoosterSuper();
			arrayShapeTmp[2] = createClusterBoosterCluster();
			arrayShapeTmp[3] = createClusterBoosteBombo();
			arrayShapeTmp[4] = createClusterBoosteH();
			arrayShapeTmp[5] = createClusterBoosteV();
			arrayShapeTmp[6] = createClusterBooster();
			arrayShapeTmp[7] = createSuperBoosterTr();
			arrayShapeTmp[8] = createClusterBoosterTr();
			// Slots 9 to 17 cover all nine ordered pairs drawn from the horizontal line, vertical
			// line and 3x3 bomb powers: HH, HV, VH, VV, VB, BV, HB, BH and BB.
			arrayShapeTmp[9] = createBoosterHH();
			arrayShapeTmp[10] = createBoosterHV();
			arrayShapeTmp[11] = createBoosterVH();
			arrayShapeTmp[12] = createBoosterVV();
			arrayShapeTmp[13] = createBoosterVB();
			arrayShapeTmp[14] = createBoosterBV();
			arrayShapeTmp[15] = createBoosterHB();
			arrayShapeTmp[16] = createBoosterBH();
			arrayShapeTmp[17] = createBoosterBB();
			// Slots 18 to 29 are pattern masks. All of them except the three-in-a-line masks at 24
			// to 27 set isBooster.
			arrayShapeTmp[18] = createM5Shape();
			arrayShapeTmp[19] = createTShape();
			arrayShapeTmp[20] = createLShapeType1();
			arrayShapeTmp[21] = createLShapeType2();
			arrayShapeTmp[22] = createM4ShapeType1();
			arrayShapeTmp[23] = createM4ShapeType2();
			// The four three-in-a-line variants differ in where the side cell sits and in the
			// start direction.
			arrayShapeTmp[24] = createM3ShapeType1();
			arrayShapeTmp[25] = createM3ShapeType2();
			arrayShapeTmp[26] = createM3ShapeType3();
			arrayShapeTmp[27] = createM3ShapeType4();
			arrayShapeTmp[28] = createMRectShapeType1();
			arrayShapeTmp[29] = createMRectShapeType2();
			// Nothing here keeps a reference to the array, so a caller that changes it does not
			// affect later calls.
			return arrayShapeTmp;
		}
		/// <summary>
		/// Two-cell combo that sets the layout shared by all eighteen combo factories: a start cell
		/// at (0, 0) with the start flag and DIR_2, and a second cell at (0, 1), both checking swap
		/// and match. Here the start needs a JEWEL with BOOSTER_SUPER power, while the second cell
		/// needs only the JEWEL type and no power.
		/// </summary>
		MShapeStep createSuperBooster() {
			MShapeStep maskSuperBooster = new MShapeStep();
			maskSuperBooster.isCombo = true;
			maskSuperBooster.isBooster = true;
			maskSuperBooster.isCanRotate = true;
			maskSuperBooster.priority = TypePriority.HIGH;
			maskSuperBooster.startDirection = Direction.DIR_2;
			// Combo masks have exactly two cells and set neither typeMatch nor isHaveSide. They
			// select pieces by checkType and checkPower instead of isCheckColor.
			maskSuperBooster.mask = new MShapeItem[2];
			MShapeItem itemSB = new MShapeItem();
			// Only the start cell sets isStartPoint and its own startDirection; every other cell
			// keeps the defaults for both.
			itemSB.isStartPoint = true;
			itemSB.isCheckSwap = true;
			itemSB.isCheckMatch = true;
			itemSB.startDirection = Direction.DIR_2;
			itemSB.checkType = TypeElement.JEWEL;
			itemSB.checkPower = TypePower.BOOSTER_SUPER;
			itemSB.position = new PVector2(0, 0);
			maskSuperBooster.mask[0] = itemSB;
			// The local is reused only after the first cell is stored in mask[0], so assigning a
			// new MShapeItem here leaves slot 0 untouched.
			itemSB = new MShapeItem();
			itemSB.isCheckSwap = true;
			itemSB.isCheckMatch = true;
			itemSB.checkType = TypeElement.JEWEL;
			// (0, 1) is one step along the second coordinate. Every mask in this class pairs this
			// offset with the DIR_2 start direction.
			itemSB.position = new PVector2(0, 1);
			maskSuperBooster.mask[1] = itemSB;
			return maskSuperBooster;
		}
		/// <summary>
		/// Same as createSuperBooster except that the second cell requires TROGGLEHUMPERS instead
		/// of JEWEL; it fills slot 7.
		/// </summary>
		MShapeStep createSuperBoosterTr() {
			MShapeStep maskSuperBoosterTr = new MShapeStep();
			maskSuperBoosterTr.isCombo = true;
			maskSuperBoosterTr.isBooster = true;
			maskSuperBoosterTr.isCanRotate = true;
			maskSuperBoosterTr.priority = TypePriority.HIGH;
			maskSuperBoosterTr.startDirection = Direction.DIR_2;
			maskSuperBoosterTr.mask = new MShapeItem[2];
			MShapeItem itemSB = new MShapeItem();
			itemSB.isStartPoint = true;
			itemSB.isCheckSwap = true;
			itemSB.isCheckMatch = true;
			itemSB.startDirection = Direction.DIR_2;
			itemSB.checkType = TypeElement.JEWEL;
			itemSB.checkPower = TypePower.BOOSTER_SUPER;
			itemSB.position = new PVector2(0, 0);
			maskSuperBoosterTr.mask[0] = itemSB;
			itemSB = new MShapeItem();
			itemSB.isCheckSwap = true;
			itemSB.isCheckMatch = true;
			// TROGGLEHUMPERS is the required type here, and no power is set on this cell.
			itemSB.checkType = TypeElement.TROGGLEHUMPERS;
			itemSB.position = new PVector2(0, 1);
			maskSuperBoosterTr.mask[1] = itemSB;
			return maskSuperBoosterTr;
		}
		/// <summary>
		/// Counterpart of createSuperBooster for BOOSTER_CLUSTER_BOMB: a cluster-bomb jewel at the
		/// start and any JEWEL-typed cell at (0, 1), with no power required there. It fills slot 6,
		/// after the cluster pairings at slots 1 to 5 that require a specific power on the second
		/// cell.
		/// </summary>
		MShapeStep createClusterBooster() {
			MShapeStep maskClusterBooster = new MShapeStep();
			maskClusterBooster.isCombo = true;
			maskClusterBooster.isBooster = true;
			maskClusterBooster.isCanRotate = true;
			maskClusterBooster.priority = TypePriority.HIGH;
			maskClusterBooster.startDirection = Direction.DIR_2;
			maskClusterBooster.mask = new MShapeItem[2];
			MShapeItem itemCB = new MShapeItem();
			itemCB.isStartPoint = true;
			itemCB.isCheckSwap = true;
			itemCB.isCheckMatch = true;
			itemCB.startDirection = Direction.DIR_2;
			itemCB.checkType = TypeElement.JEWEL;
			itemCB.checkPower = TypePower.BOOSTER_CLUSTER_BOMB;
			itemCB.position = new PVector2(0, 0);
			maskClusterBooster.mask[0] = itemCB;
			itemCB = new MShapeItem();
			itemCB.isCheckSwap = true;
			itemCB.isCheckMatch = true;
			itemCB.checkType = TypeElement.JEWEL;
			itemCB.position = new PVector2(0, 1);
			maskClusterBooster.mask[1] = itemCB;
			return maskClusterBooster;
		}
		/// <summary>
		/// Cluster-bomb start paired with a TROGGLEHUMPERS cell at (0, 1); it fills slot 8.
		/// </summary>
		MShapeStep createClusterBoosterTr() {
			MShapeStep maskClusterBoosterTr = new MShapeStep();
			maskClusterBoosterTr.isCombo = true;
			maskClusterBoosterTr.isBooster = true;
			maskClusterBoosterTr.isCanRotate = true;
			maskClusterBoosterTr.priority = TypePriority.HIGH;
			maskClusterBoosterTr.startDirection = Direction.DIR_2;
			maskClusterBoosterTr.mask = new MShapeItem[2];
			MShapeItem itemCB = new MShapeItem();
			itemCB.isStartPoint = true;
			itemCB.isCheckSwap = true;
			itemCB.isCheckMatch = true;
			itemCB.startDirection = Direction.DIR_2;
			itemCB.checkType = TypeElement.JEWEL;
			itemCB.checkPower = TypePower.BOOSTER_CLUSTER_BOMB;
			itemCB.position = new PVector2(0, 0);
			maskClusterBoosterTr.mask[0] = itemCB;
			itemCB = new MShapeItem();
			itemCB.isCheckSwap = true;
			itemCB.isCheckMatch = true;
			itemCB.checkType = TypeElement.TROGGLEHUMPERS;
			itemCB.position = new PVector2(0, 1);
			maskClusterBoosterTr.mask[1] = itemCB;
			return maskClusterBoosterTr;
		}
		
		/// <summary>
		/// Cluster bomb at the start and super booster at (0, 1). No other mask here requires both
		/// powers, so this is the only pairing of the two.
		/// </summary>
		MShapeStep createClusterBoosterSuper() {
			MShapeStep maskClusterBoosterSuper = new MShapeStep();
			maskClusterBoosterSuper.isCombo = true;
			maskClusterBoosterSuper.isBooster = true;
			maskClusterBoosterSuper.isCanRotate = true;
			maskClusterBoosterSuper.priority = TypePriority.HIGH;
			maskClusterBoosterSuper.startDirection = Direction.DIR_2;
			maskClusterBoosterSuper.mask = new MShapeItem[2];
			MShapeItem itemCBS = new MShapeItem();
			itemCBS.isStartPoint = true;
			itemCBS.isCheckSwap = true;
			itemCBS.isCheckMatch = true;
			itemCBS.startDirection = Direction.DIR_2;
			itemCBS.checkType = TypeElement.JEWEL;
			itemCBS.checkPower = TypePower.BOOSTER_CLUSTER_BOMB;
			itemCBS.position = new PVector2(0, 0);
			maskClusterBoosterSuper.mask[0] = itemCBS;
			itemCBS = new MShapeItem();
			itemCBS.isCheckSwap = true;
			itemCBS.isCheckMatch = true;
			itemCBS.checkType = TypeElement.JEWEL;
			itemCBS.checkPower = TypePower.BOOSTER_SUPER;
			itemCBS.position = new PVector2(0, 1);
			maskClusterBoosterSuper.mask[1] = itemCBS;
			return maskClusterBoosterSuper;
		}
		/// <summary>
		/// Both cells require BOOSTER_CLUSTER_BOMB; it fills slot 2.
		/// </summary>
		MShapeStep createClusterBoosterCluster() {
			MShapeStep maskClusterBoosterCluster = new MShapeStep();
			maskClusterBoosterCluster.isCombo = true;
			maskClusterBoosterCluster.isBooster = true;
			maskClusterBoosterCluster.isCanRotate = true;
			maskClusterBoosterCluster.priority = TypePriority.HIGH;
			maskClusterBoosterCluster.startDirection = Direction.DIR_2;
			maskClusterBoosterCluster.mask = new MShapeItem[2];
			MShapeItem itemCBC = new MShapeItem();
			itemCBC.isStartPoint = true;
			itemCBC.isCheckSwap = true;
			itemCBC.isCheckMatch = true;
			itemCBC.startDirection = Direction.DIR_2;
			itemCBC.checkType = TypeElement.JEWEL;
			itemCBC.checkPower = TypePower.BOOSTER_CLUSTER_BOMB;
			itemCBC.position = new PVector2(0, 0);
			maskClusterBoosterCluster.mask[0] = itemCBC;
			itemCBC = new MShapeItem();
			itemCBC.isCheckSwap = true;
			itemCBC.isCheckMatch = true;
			itemCBC.checkType = TypeElement.JEWEL;
			itemCBC.checkPower = TypePower.BOOSTER_CLUSTER_BOMB;
			itemCBC.position = new PVector2(0, 1);
			maskClusterBoosterCluster.mask[1] = itemCBC;
			return maskClusterBoosterCluster;
		}
		/// <summary>
		/// Cluster bomb at the start and BOOSTER_BOMB_3x3 at (0, 1); it fills slot 3. The
		/// cluster-bomb pairings at slots 1 to 6 list only the order with the cluster bomb first.
		/// </summary>
		MShapeStep createClusterBoosteBombo() {
			MShapeStep maskBoosterBombo = new MShapeStep();
			maskBoosterBombo.isCombo = true;
			maskBoosterBombo.isBooster = true;
			maskBoosterBombo.isCanRotate = true;
			maskBoosterBombo.priority = TypePriority.HIGH;
			maskBoosterBombo.startDirection = Direction.DIR_2;
			maskBoosterBombo.mask = new MShapeItem[2];
			MShapeItem itemBBo = new MShapeItem();
			itemBBo.isStartPoint = true;
			itemBBo.isCheckSwap = true;
			itemBBo.isCheckMatch = true;
			itemBBo.startDirection = Direction.DIR_2;
			itemBBo.checkType = TypeElement.JEWEL;
			itemBBo.checkPower = TypePower.BOOSTER_CLUSTER_BOMB;
			itemBBo.position = new PVector2(0, 0);
			maskBoosterBombo.mask[0] = itemBBo;
			itemBBo = new MShapeItem();
			itemBBo.isCheckSwap = true;
			itemBBo.isCheckMatch = true;
			itemBBo.checkType = TypeElement.JEWEL;
			itemBBo.checkPower = TypePower.BOOSTER_BOMB_3x3;
			itemBBo.position = new PVector2(0, 1);
			maskBoosterBombo.mask[1] = itemBBo;
			return maskBoosterBombo;
		}
		/// <summary>
		/// Cluster bomb at the start and horizontal line booster at (0, 1); it fills slot 4.
		/// </summary>
		MShapeStep createClusterBoosteH() {
			MShapeStep maskClusterBoosteH = new MShapeStep();
			maskClusterBoosteH.isCombo = true;
			maskClusterBoosteH.isBooster = true;
			maskClusterBoosteH.isCanRotate = true;
			maskClusterBoosteH.priority = TypePriority.HIGH;
			maskClusterBoosteH.startDirection = Direction.DIR_2;
			maskClusterBoosteH.mask = new MShapeItem[2];
			MShapeItem itemCBH = new MShapeItem();
			itemCBH.isStartPoint = true;
			itemCBH.isCheckSwap = true;
			itemCBH.isCheckMatch = true;
			itemCBH.startDirection = Direction.DIR_2;
			itemCBH.checkType = TypeElement.JEWEL;
			itemCBH.checkPower = TypePower.BOOSTER_CLUSTER_BOMB;
			itemCBH.position = new PVector2(0, 0);
			maskClusterBoosteH.mask[0] = itemCBH;
			itemCBH = new MShapeItem();
			itemCBH.isCheckSwap = true;
			itemCBH.isCheckMatch = true;
			itemCBH.checkType = TypeElement.JEWEL;
			itemCBH.checkPower = TypePower.BOOSTER_LINE_HOR;
			itemCBH.position = new PVector2(0, 1);
			maskClusterBoosteH.mask[1] = itemCBH;
			return maskClusterBoosteH;
		}
		/// <summary>
		/// Same as createClusterBoosteH but with BOOSTER_LINE_VER on the second cell; it fills slot
		/// 5.
		/// </summary>
		MShapeStep createClusterBoosteV() {
			MShapeStep maskClusterBoosteV = new MShapeStep();
			maskClusterBoosteV.isCombo = true;
			maskClusterBoosteV.isBooster = true;
			maskClusterBoosteV.isCanRotate = true;
			maskClusterBoosteV.priority = TypePriority.HIGH;
			maskClusterBoosteV.startDirection = Direction.DIR_2;
			maskClusterBoosteV.mask = new MShapeItem[2];
			MShapeItem itemCBV = new MShapeItem();
			itemCBV.isStartPoint = true;
			itemCBV.isCheckSwap = true;
			itemCBV.isCheckMatch = true;
			itemCBV.startDirection = Direction.DIR_2;
			itemCBV.checkType = TypeElement.JEWEL;
			itemCBV.checkPower = TypePower.BOOSTER_CLUSTER_BOMB;
			itemCBV.position = new PVector2(0, 0);
			maskClusterBoosteV.mask[0] = itemCBV;
			itemCBV = new MShapeItem();
			itemCBV.isCheckSwap = true;
			itemCBV.isCheckMatch = true;
			itemCBV.checkType = TypeElement.JEWEL;
			itemCBV.checkPower = TypePower.BOOSTER_LINE_VER;
			itemCBV.position = new PVector2(0, 1);
			maskClusterBoosteV.mask[1] = itemCBV;
			return maskClusterBoosteV;
		}
		/// <summary>
		/// Both cells require BOOSTER_LINE_HOR. In this and the other line-booster factories, only
		/// the two checkPower lines decide the pair; the local variable names play no part.
		/// </summary>
		MShapeStep createBoosterHH() {
			MShapeStep maskBoosterBB = new MShapeStep();
			maskBoosterBB.isCombo = true;
			maskBoosterBB.isBooster = true;
			maskBoosterBB.isCanRotate = true;
			maskBoosterBB.priority = TypePriority.HIGH;
			maskBoosterBB.startDirection = Direction.DIR_2;
			maskBoosterBB.mask = new MShapeItem[2];
			MShapeItem itemBB = new MShapeItem();
			itemBB.isStartPoint = true;
			itemBB.isCheckSwap = true;
			itemBB.isCheckMatch = true;
			itemBB.startDirection = Direction.DIR_2;
			itemBB.checkType = TypeElement.JEWEL;
			itemBB.checkPower = TypePower.BOOSTER_LINE_HOR;
			itemBB.position = new PVector2(0, 0);
			maskBoosterBB.mask[0] = itemBB;
			itemBB = new MShapeItem();
			itemBB.isCheckSwap = true;
			itemBB.isCheckMatch = true;
			itemBB.checkType = TypeElement.JEWEL;
			itemBB.checkPower = TypePower.BOOSTER_LINE_HOR;
			itemBB.position = new PVector2(0, 1);
			maskBoosterBB.mask[1] = itemBB;
			return maskBoosterBB;
		}
		/// <summary>
		/// Horizontal line at the start and vertical line at (0, 1). createBoosterVH at slot 11
		/// holds the reverse order.
		/// </summary>
		MShapeStep createBoosterHV() {
			MShapeStep maskBoosterBC = new MShapeStep();
			maskBoosterBC.isCombo = true;
			maskBoosterBC.isBooster = true;
			maskBoosterBC.isCanRotate = true;
			maskBoosterBC.priority = TypePriority.HIGH;
			maskBoosterBC.startDirection = Direction.DIR_2;
			maskBoosterBC.mask = new MShapeItem[2];
			MShapeItem itemBC = new MShapeItem();
			itemBC.isStartPoint = true;
			itemBC.isCheckSwap = true;
			itemBC.isCheckMatch = true;
			itemBC.startDirection = Direction.DIR_2;
			itemBC.checkType = TypeElement.JEWEL;
			itemBC.checkPower = TypePower.BOOSTER_LINE_HOR;
			itemBC.position = new PVector2(0, 0);
			maskBoosterBC.mask[0] = itemBC;
			itemBC = new MShapeItem();
			itemBC.isCheckSwap = true;
			itemBC.isCheckMatch = true;
			itemBC.checkType = TypeElement.JEWEL;
			itemBC.checkPower = TypePower.BOOSTER_LINE_VER;
			itemBC.position = new PVector2(0, 1);
			maskBoosterBC.mask[1] = itemBC;
			return maskBoosterBC;
		}
		/// <summary>
		/// Vertical line at the start and horizontal line second, the reverse of createBoosterHV.
		/// </summary>
		MShapeStep createBoosterVH() {
			MShapeStep maskBoosterCB = new MShapeStep();
			maskBoosterCB.isCombo = true;
			maskBoosterCB.isBooster = true;
			maskBoosterCB.isCanRotate = true;
			maskBoosterCB.priority = TypePriority.HIGH;
			maskBoosterCB.startDirection = Direction.DIR_2;
			maskBoosterCB.mask = new MShapeItem[2];
			MShapeItem itemCB = new MShapeItem();
			itemCB.isStartPoint = true;
			itemCB.isCheckSwap = true;
			itemCB.isCheckMatch = true;
			itemCB.startDirection = Direction.DIR_2;
			itemCB.checkType = TypeElement.JEWEL;
			itemCB.checkPower = TypePower.BOOSTER_LINE_VER;
			itemCB.position = new PVector2(0, 0);
			maskBoosterCB.mask[0] = itemCB;
			itemCB = new MShapeItem();
			itemCB.isCheckSwap = true;
			itemCB.isCheckMatch = true;
			itemCB.checkType = TypeElement.JEWEL;
			itemCB.checkPower = TypePower.BOOSTER_LINE_HOR;
			itemCB.position = new PVector2(0, 1);
			maskBoosterCB.mask[1] = itemCB;
			return maskBoosterCB;
		}
		/// <summary>
		/// Both cells require BOOSTER_LINE_VER; it fills slot 12.
		/// </summary>
		MShapeStep createBoosterVV() {
			MShapeStep maskBoosterCC = new MShapeStep();
			maskBoosterCC.isCombo = true;
			maskBoosterCC.isBooster = true;
			maskBoosterCC.isCanRotate = true;
			maskBoosterCC.priority = TypePriority.HIGH;
			maskBoosterCC.startDirection = Direction.DIR_2;
			maskBoosterCC.mask = new MShapeItem[2];
			MShapeItem itemCC = new MShapeItem();
			itemCC.isStartPoint = true;
			itemCC.isCheckSwap = true;
			itemCC.isCheckMatch = true;
			itemCC.startDirection = Direction.DIR_2;
			itemCC.checkType = TypeElement.JEWEL;
			itemCC.checkPower = TypePower.BOOSTER_LINE_VER;
			itemCC.position = new PVector2(0, 0);
			maskBoosterCC.mask[0] = itemCC;
			itemCC = new MShapeItem();
			itemCC.isCheckSwap = true;
			itemCC.isCheckMatch = true;
			itemCC.checkType = TypeElement.JEWEL;
			itemCC.checkPower = TypePower.BOOSTER_LINE_VER;
			itemCC.position = new PVector2(0, 1);
			maskBoosterCC.mask[1] = itemCC;
			return maskBoosterCC;
		}
		/// <summary>
		/// Vertical line at the start and 3x3 bomb at (0, 1). createBoosterBV holds the reverse
		/// order.
		/// </summary>
		MShapeStep createBoosterVB() {
			MShapeStep maskBoosterCB = new MShapeStep();
			maskBoosterCB.isCombo = true;
			maskBoosterCB.isBooster = true;
			maskBoosterCB.isCanRotate = true;
			maskBoosterCB.priority = TypePriority.HIGH;
			maskBoosterCB.startDirection = Direction.DIR_2;
			maskBoosterCB.mask = new MShapeItem[2];
			MShapeItem itemCB = new MShapeItem();
			itemCB.isStartPoint = true;
			itemCB.isCheckSwap = true;
			itemCB.isCheckMatch = true;
			itemCB.startDirection = Direction.DIR_2;
			itemCB.checkType = TypeElement.JEWEL;
			itemCB.checkPower = TypePower.BOOSTER_LINE_VER;
			itemCB.position = new PVector2(0, 0);
			maskBoosterCB.mask[0] = itemCB;
			itemCB = new MShapeItem();
			itemCB.isCheckSwap = true;
			itemCB.isCheckMatch = true;
			itemCB.checkType = TypeElement.JEWEL;
			itemCB.checkPower = TypePower.BOOSTER_BOMB_3x3;
			itemCB.position = new PVector2(0, 1);
			maskBoosterCB.mask[1] = itemCB;
			return maskBoosterCB;
		}
		/// <summary>
		/// 3x3 bomb at the start and vertical line second; it fills slot 14.
		/// </summary>
		MShapeStep createBoosterBV() {
			MShapeStep maskBoosterBC = new MShapeStep();
			maskBoosterBC.isCombo = true;
			maskBoosterBC.isBooster = true;
			maskBoosterBC.isCanRotate = true;
			maskBoosterBC.priority = TypePriority.HIGH;
			maskBoosterBC.startDirection = Direction.DIR_2;
			maskBoosterBC.mask = new MShapeItem[2];
			MShapeItem itemBC = new MShapeItem();
			itemBC.isStartPoint = true;
			itemBC.isCheckSwap = true;
			itemBC.isCheckMatch = true;
			itemBC.startDirection = Direction.DIR_2;
			itemBC.checkType = TypeElement.JEWEL;
			itemBC.checkPower = TypePower.BOOSTER_BOMB_3x3;
			itemBC.position = new PVector2(0, 0);
			maskBoosterBC.mask[0] = itemBC;
			itemBC = new MShapeItem();
			itemBC.isCheckSwap = true;
			itemBC.isCheckMatch = true;
			itemBC.checkType = TypeElement.JEWEL;
			itemBC.checkPower = TypePower.BOOSTER_LINE_VER;
			itemBC.position = new PVector2(0, 1);
			maskBoosterBC.mask[1] = itemBC;
			return maskBoosterBC;
		}
		/// <summary>
		/// Horizontal line at the start and 3x3 bomb second. createBoosterBH holds the reverse
		/// order.
		/// </summary>
		MShapeStep createBoosterHB() {
			MShapeStep maskBoosterCB = new MShapeStep();
			maskBoosterCB.isCombo = true;
			maskBoosterCB.isBooster = true;
			maskBoosterCB.isCanRotate = true;
			maskBoosterCB.priority = TypePriority.HIGH;
			maskBoosterCB.startDirection = Direction.DIR_2;
			maskBoosterCB.mask = new MShapeItem[2];
			MShapeItem itemCB = new MShapeItem();
			itemCB.isStartPoint = true;
			itemCB.isCheckSwap = true;
			itemCB.isCheckMatch = true;
			itemCB.startDirection = Direction.DIR_2;
			itemCB.checkType = TypeElement.JEWEL;
			itemCB.checkPower = TypePower.BOOSTER_LINE_HOR;
			itemCB.position = new PVector2(0, 0);
			maskBoosterCB.mask[0] = itemCB;
			itemCB = new MShapeItem();
			itemCB.isCheckSwap = true;
			itemCB.isCheckMatch = true;
			itemCB.checkType = TypeElement.JEWEL;
			itemCB.checkPower = TypePower.BOOSTER_BOMB_3x3;
			itemCB.position = new PVector2(0, 1);
			maskBoosterCB.mask[1] = itemCB;
			return maskBoosterCB;
		}
		/// <summary>
		/// 3x3 bomb at the start and horizontal line second; it fills slot 16.
		/// </summary>
		MShapeStep createBoosterBH() {
			MShapeStep maskBoosterBC = new MShapeStep();
			maskBoosterBC.isCombo = true;
			maskBoosterBC.isBooster = true;
			maskBoosterBC.isCanRotate = true;
			maskBoosterBC.priority = TypePriority.HIGH;
			maskBoosterBC.startDirection = Direction.DIR_2;
			maskBoosterBC.mask = new MShapeItem[2];
			MShapeItem itemBC = new MShapeItem();
			itemBC.isStartPoint = true;
			itemBC.isCheckSwap = true;
			itemBC.isCheckMatch = true;
			itemBC.startDirection = Direction.DIR_2;
			itemBC.checkType = TypeElement.JEWEL;
			itemBC.checkPower = TypePower.BOOSTER_BOMB_3x3;
			itemBC.position = new PVector2(0, 0);
			maskBoosterBC.mask[0] = itemBC;
			itemBC = new MShapeItem();
			itemBC.isCheckSwap = true;
			itemBC.isCheckMatch = true;
			itemBC.checkType = TypeElement.JEWEL;
			itemBC.checkPower = TypePower.BOOSTER_LINE_HOR;
			itemBC.position = new PVector2(0, 1);
			maskBoosterBC.mask[1] = itemBC;
			return maskBoosterBC;
		}
		/// <summary>
		/// Both cells require BOOSTER_BOMB_3x3. This is the last combo mask, at slot 17.
		/// </summary>
		MShapeStep createBoosterBB() {
			MShapeStep maskBoosterBB = new MShapeStep();
			maskBoosterBB.isCombo = true;
			maskBoosterBB.isBooster = true;
			maskBoosterBB.isCanRotate = true;
			maskBoosterBB.priority = TypePriority.HIGH;
			maskBoosterBB.startDirection = Direction.DIR_2;
			maskBoosterBB.mask = new MShapeItem[2];
			MShapeItem itemBB = new MShapeItem();
			itemBB.isStartPoint = true;
			itemBB.isCheckSwap = true;
			itemBB.isCheckMatch = true;
			itemBB.startDirection = Direction.DIR_2;
			itemBB.checkType = TypeElement.JEWEL;
			itemBB.checkPower = TypePower.BOOSTER_BOMB_3x3;
			itemBB.position = new PVector2(0, 0);
			maskBoosterBB.mask[0] = itemBB;
			itemBB = new MShapeItem();
			itemBB.isCheckSwap = true;
			itemBB.isCheckMatch = true;
			itemBB.checkType = TypeElement.JEWEL;
			itemBB.checkPower = TypePower.BOOSTER_BOMB_3x3;
			itemBB.position = new PVector2(0, 1);
			maskBoosterBB.mask[1] = itemBB;
			return maskBoosterBB;
		}
		/// <summary>
		/// Five-in-a-line pattern. The start cell (0, 0) checks swap, match and colour, and the
		/// side cell (1, 0) checks swap only. Four colour cells sit at (1, -2), (1, -1), (1, 1) and
		/// (1, 2). With the side cell they fill the whole run from (1, -2) to (1, 2): five
		/// positions on the row whose first coordinate is 1, with the start cell touching the
		/// middle one.
		/// </summary>
		MShapeStep createM5Shape() {
			MShapeStep maskM5 = new MShapeStep();
			maskM5.isBooster = true;
			maskM5.isCanRotate = true;
			// Every pattern mask has exactly one isSide cell and one start cell, mask[0]. The side
			// cell is mask[1] in every pattern mask except the T mask, where it is mask[2].
			maskM5.isHaveSide = true;
			maskM5.typeMatch = TypeMatchShape.MASK_MATCH5_HOR;
			maskM5.priority = TypePriority.HIGH;
			// DIR_3 is paired with the side at (1, 0). Across this class DIR_1 goes with (-1, 0),
			// DIR_2 with (0, 1) and DIR_3 with (1, 0), and each step's startDirection equals that
			// of its start cell. Changing a direction or a side offset alone breaks that pairing.
			maskM5.startDirection = Direction.DIR_3;
			// The array length must equal the number of cells assigned below, or an unassigned
			// slot stays null.
			maskM5.mask = new MShapeItem[6];
			MShapeItem itemM5 = new MShapeItem();
			itemM5.isStartPoint = true;
			itemM5.isCheckSwap = true;
			itemM5.isCheckMatch = true;
			// Start cells of pattern masks check colour as well as swap and match, while combo
			// start cells check type and power instead.
			itemM5.isCheckColor = true;
			itemM5.startDirection = Direction.DIR_3;
			itemM5.position = new PVector2(0, 0);
			maskM5.mask[0] = itemM5;

			itemM5 = new MShapeItem();
			// In every pattern mask the side cell sets only isSide and isCheckSwap, never
			// isCheckMatch or isCheckColor.
			itemM5.isSide = true;
			itemM5.isCheckSwap= true;
			itemM5.position = new PVector2(1, 0);
			maskM5.mask[1] = itemM5;
			itemM5 = new MShapeItem();
			itemM5.isCheckMatch = true;
			itemM5.isCheckColor = true;
			itemM5.position = new PVector2(1, 1);
			maskM5.mask[2] = itemM5;
			itemM5 = new MShapeItem();
			itemM5.isCheckMatch = true;
			itemM5.isCheckColor = true;
			itemM5.position = new PVector2(1, 2);
			maskM5.mask[3] = itemM5;

			itemM5 = new MShapeItem();
			itemM5.isCheckMatch = true;
			itemM5.isCheckColor = true;
			itemM5.position = new PVector2(1, -1);
			maskM5.mask[4] = itemM5;
			itemM5 = new MShapeItem();
			itemM5.isCheckMatch = true;
			itemM5.isCheckColor = true;
			itemM5.position = new PVector2(1, -2);
			maskM5.mask[5] = itemM5;
			return maskM5;
		}

		/// <summary>
		/// T pattern built around the side cell (1, 0). The side plus the four colour cells make a
		/// five-cell T: a bar of three on the row whose first coordinate is 1, from (1, -1) to (1,
		/// 1), and a stem of two at (2, 0) and (3, 0). The start cell touches the side from the
		/// opposite end to the stem.
		/// </summary>
		MShapeStep createTShape() {
			MShapeStep maskT = new MShapeStep();
			maskT.isBooster = true;
			maskT.isCanRotate = true;
			maskT.isHaveSide = true;
			maskT.typeMatch = TypeMatchShape.MASK_T;
			// AVERAGE priority, shared with both L masks; the four-in-a-line and block masks are
			// ABOVE_AVERAGE.
			maskT.priority = TypePriority.AVERAGE;
			maskT.startDirection = Direction.DIR_3;
			maskT.mask = new MShapeItem[6];
			MShapeItem itemT = new MShapeItem();
			itemT.isStartPoint = true;
			itemT.isCheckSwap = true;
			itemT.isCheckMatch = true;
			itemT.isCheckColor = true;
			itemT.startDirection = Direction.DIR_3;
			itemT.position = new PVector2(0, 0);
			maskT.mask[0] = itemT;

			// In this mask a colour cell is stored before the side cell, so the side cell's index
			// differs from the other pattern masks.
			itemT = new MShapeItem();
			itemT.isCheckMatch = true;
			itemT.isCheckColor = true;
			itemT.position = new PVector2(1, -1);
			maskT.mask[1] = itemT;
			itemT = new MShapeItem();
			itemT.isSide = true;
			itemT.isCheckSwap= true;
			itemT.position = new PVector2(1, 0);
			maskT.mask[2] = itemT;
			itemT = new MShapeItem();
			itemT.isCheckMatch = true;
			itemT.isCheckColor = true;
			itemT.position = new PVector2(1, 1);
			maskT.mask[3] = itemT;

			// Stem of the T, running away from the start along the first coordinate.
			itemT = new MShapeItem();
			itemT.isCheckMatch = true;
			itemT.isCheckColor = true;
			itemT.position = new PVector2(2, 0);
			maskT.mask[4] = itemT;
			itemT = new MShapeItem();
			itemT.isCheckMatch = true;
			itemT.isCheckColor = true;
			itemT.position = new PVector2(3, 0);
			maskT.mask[5] = itemT;
			return maskT;
		}

		/// <summary>
		/// L pattern with its corner at the side cell (0, 1). Colour cells (0, 2) and (0, 3) extend
		/// one arm along the second coordinate, and (1, 1) and (2, 1) extend the other along the
		/// first. The start sits in line with the first arm on the far side of the corner.
		/// </summary>
		MShapeStep createLShapeType1() {
			MShapeStep maskL1 = new MShapeStep();
			maskL1.isBooster = true;
			maskL1.isCanRotate = true;
			maskL1.isHaveSide = true;
			maskL1.typeMatch = TypeMatchShape.MASK_L;
			maskL1.priority = TypePriority.AVERAGE;
			maskL1.startDirection = Direction.DIR_2;
			maskL1.mask = new MShapeItem[6];
			MShapeItem itemL = new MShapeItem();
			itemL.isStartPoint = true;
			itemL.isCheckSwap = true;
			itemL.isCheckMatch = true;
			itemL.isCheckColor = true;
			itemL.startDirection = Direction.DIR_2;
			itemL.position = new PVector2(0, 0);
			maskL1.mask[0] = itemL;

			itemL = new MShapeItem();
			itemL.isSide = true;
			itemL.isCheckSwap = true;
			itemL.position = new PVector2(0, 1);
			maskL1.mask[1] = itemL;
			itemL = new MShapeItem();
			itemL.isCheckMatch = true;
			itemL.isCheckColor = true;
			itemL.position = new PVector2(0, 2);
			maskL1.mask[2] = itemL;
			itemL = new MShapeItem();
			itemL.isCheckMatch = true;
			itemL.isCheckColor = true;
			itemL.position = new PVector2(0, 3);
			maskL1.mask[3] = itemL;

			// Second arm of the L, at right angles to the arm made by (0, 2) and (0, 3).
			itemL = new MShapeItem();
			itemL.isCheckMatch = true;
			itemL.isCheckColor = true;
			itemL.position = new PVector2(1, 1);
			maskL1.mask[4] = itemL;
			itemL = new MShapeItem();
			itemL.isCheckMatch = true;
			itemL.isCheckColor = true;
			itemL.position = new PVector2(2, 1);
			maskL1.mask[5] = itemL;
			return maskL1;
		}
		/// <summary>
		/// Mirror image of createLShapeType1: swapping the two coordinates of each L1 cell gives
		/// exactly these cells. For example, (0, 1), (0, 2), (0, 3), (1, 1) and (2, 1) become (1,
		/// 0), (2, 0), (3, 0), (1, 1) and (1, 2). DIR_3 follows the side moving to (1, 0).
		/// </summary>
		MShapeStep createLShapeType2() {
			MShapeStep maskL2 = new MShapeStep();
			maskL2.isBooster = true;
			maskL2.isCanRotate = true;
			maskL2.isHaveSide = true;
			maskL2.typeMatch = TypeMatchShape.MASK_L;
			maskL2.priority = TypePriority.AVERAGE;
			maskL2.startDirection = Direction.DIR_3;
			maskL2.mask = new MShapeItem[6];
			MShapeItem itemL = new MShapeItem();
			itemL.isStartPoint = true;
			itemL.isCheckSwap = true;
			itemL.isCheckMatch = true;
			itemL.isCheckColor = true;
			itemL.startDirection = Direction.DIR_3;
			itemL.position = new PVector2(0, 0);
			maskL2.mask[0] = itemL;

			itemL = new MShapeItem();
			itemL.isSide = true;
			itemL.isCheckSwap = true;
			itemL.position = new PVector2(1, 0);
			maskL2.mask[1] = itemL;
			itemL = new MShapeItem();
			itemL.isCheckMatch = true;
			itemL.isCheckColor = true;
			itemL.position = new PVector2(1, 1);
			maskL2.mask[2] = itemL;
			itemL = new MShapeItem();
			itemL.isCheckMatch = true;
			itemL.isCheckColor = true;
			itemL.position = new PVector2(1, 2);
			maskL2.mask[3] = itemL;

			itemL = new MShapeItem();
			itemL.isCheckMatch = true;
			itemL.isCheckColor = true;
			itemL.position = new PVector2(2, 0);
			maskL2.mask[4] = itemL;
			itemL = new MShapeItem();
			itemL.isCheckMatch = true;
			itemL.isCheckColor = true;
			itemL.position = new PVector2(3, 0);
			maskL2.mask[5] = itemL;
			return maskL2;
		}
		/// <summary>
		/// Four-in-a-line pattern with the side at (1, 0). Colour cells (1, -2), (1, -1) and (1, 1)
		/// plus the side fill the run from (1, -2) to (1, 1). createM4ShapeType2 negates the second
		/// coordinate, giving the run (1, -1) to (1, 2). Between the two masks, the side can be
		/// either inner cell of the four.
		/// </summary>
		MShapeStep createM4ShapeType1() {
			MShapeStep maskM4 = new MShapeStep();
			maskM4.isBooster = true;
			maskM4.isCanRotate = true;
			maskM4.isHaveSide = true;
			maskM4.typeMatch = TypeMatchShape.MASK_MATCH4_HOR;
			maskM4.priority = TypePriority.ABOVE_AVERAGE;
			maskM4.startDirection = Direction.DIR_3;
			// Five cells, one fewer than the five-in-a-line, T and L masks, because the run is
			// shorter.
			maskM4.mask = new MShapeItem[5];
			MShapeItem itemM4 = new MShapeItem();
			itemM4.isStartPoint = true;
			itemM4.isCheckSwap = true;
			itemM4.isCheckMatch = true;
			itemM4.isCheckColor = true;
			itemM4.startDirection = Direction.DIR_3;
			itemM4.position = new PVector2(0, 0);
			maskM4.mask[0] = itemM4;

			itemM4 = new MShapeItem();
			itemM4.isSide = true;
			itemM4.isCheckSwap = true;
			itemM4.position = new PVector2(1, 0);
			maskM4.mask[1] = itemM4;
			itemM4 = new MShapeItem();
			itemM4.isCheckMatch = true;
			itemM4.isCheckColor = true;
			itemM4.position = new PVector2(1, 1);
			maskM4.mask[2] = itemM4;
			itemM4 = new MShapeItem();
			itemM4.isCheckMatch = true;
			itemM4.isCheckColor = true;
			itemM4.position = new PVector2(1, -1);
			maskM4.mask[3] = itemM4;

			itemM4 = new MShapeItem();
			itemM4.isCheckMatch = true;
			itemM4.isCheckColor = true;
			itemM4.position = new PVector2(1, -2);
			maskM4.mask[4] = itemM4;
			return maskM4;
		}
		/// <summary>
		/// Mirror of createM4ShapeType1 in the second coordinate, with only the colour-cell offsets
		/// changed. The order of those cells in the array does not change which positions are
		/// covered.
		/// </summary>
		MShapeStep createM4ShapeType2() {
			MShapeStep maskM4 = new MShapeStep();
			maskM4.isBooster = true;
			maskM4.isCanRotate = true;
			maskM4.isHaveSide = true;
			maskM4.typeMatch = TypeMatchShape.MASK_MATCH4_HOR;
			maskM4.priority = TypePriority.ABOVE_AVERAGE;
			maskM4.startDirection = Direction.DIR_3;
			maskM4.mask = new MShapeItem[5];
			MShapeItem itemM4 = new MShapeItem();
			itemM4.isStartPoint = true;
			itemM4.isCheckSwap = true;
			itemM4.isCheckMatch = true;
			itemM4.isCheckColor = true;
			itemM4.startDirection = Direction.DIR_3;
			itemM4.position = new PVector2(0, 0);
			maskM4.mask[0] = itemM4;

			itemM4 = new MShapeItem();
			itemM4.isSide = true;
			itemM4.isCheckSwap = true;
			itemM4.position = new PVector2(1, 0);
			maskM4.mask[1] = itemM4;
			itemM4 = new MShapeItem();
			itemM4.isCheckMatch = true;
			itemM4.isCheckColor = true;
			itemM4.position = new PVector2(1, -1);
			maskM4.mask[2] = itemM4;
			itemM4 = new MShapeItem();
			itemM4.isCheckMatch = true;
			itemM4.isCheckColor = true;
			itemM4.position = new PVector2(1, 1);
			maskM4.mask[3] = itemM4;

			itemM4 = new MShapeItem();
			itemM4.isCheckMatch = true;
			itemM4.isCheckColor = true;
			itemM4.position = new PVector2(1, 2);
			maskM4.mask[4] = itemM4;
			return maskM4;
		}
		/// <summary>
		/// 2x2 block pattern. The side (0, 1) and the colour cells (0, 2), (-1, 1) and (-1, 2) are
		/// the four corners of a square, and the start cell (0, 0) touches the side from outside
		/// the square.
		/// </summary>
		MShapeStep createMRectShapeType1() {
			MShapeStep maskMRect = new MShapeStep();
			maskMRect.isBooster = true;
			maskMRect.isCanRotate = true;
			maskMRect.isHaveSide = true;
			maskMRect.typeMatch = TypeMatchShape.MASK_MATCH_RECT;
			maskMRect.priority = TypePriority.ABOVE_AVERAGE;
			maskMRect.startDirection = Direction.DIR_2;
			maskMRect.mask = new MShapeItem[5];
			MShapeItem itemMRect = new MShapeItem();
			itemMRect.isStartPoint = true;
			itemMRect.isCheckSwap = true;
			itemMRect.isCheckMatch = true;
			itemMRect.isCheckColor = true;
			itemMRect.startDirection = Direction.DIR_2;
			itemMRect.position = new PVector2(0, 0);
			maskMRect.mask[0] = itemMRect;

			itemMRect = new MShapeItem();
			itemMRect.isSide = true;
			itemMRect.isCheckSwap = true;
			itemMRect.position = new PVector2(0, 1);
			maskMRect.mask[1] = itemMRect;
			// Colour cells whose first coordinate is -1 form the far half of the square.
			itemMRect = new MShapeItem();
			itemMRect.isCheckMatch = true;
			itemMRect.isCheckColor = true;
			itemMRect.position = new PVector2(-1, 1);
			maskMRect.mask[2] = itemMRect;
			itemMRect = new MShapeItem();
			itemMRect.isCheckMatch = true;
			itemMRect.isCheckColor = true;
			itemMRect.position = new PVector2(-1, 2);
			maskMRect.mask[3] = itemMRect;

			itemMRect = new MShapeItem();
			itemMRect.isCheckMatch = true;
			itemMRect.isCheckColor = true;
			itemMRect.position = new PVector2(0, 2);
			maskMRect.mask[4] = itemMRect;
			return maskMRect;
		}
		/// <summary>
		/// Mirror of the type 1 block across the start's line: negating the first coordinate puts
		/// the square at (0, 1), (0, 2), (1, 1) and (1, 2). It keeps the same flags, priority and
		/// DIR_2.
		/// </summary>
		MShapeStep createMRectShapeType2() {
			MShapeStep maskMRect = new MShapeStep();
			maskMRect.isBooster = true;
			maskMRect.isCanRotate = true;
			maskMRect.isHaveSide = true;
			maskMRect.typeMatch = TypeMatchShape.MASK_MATCH_RECT;
			maskMRect.priority = TypePriority.ABOVE_AVERAGE;
			maskMRect.startDirection = Direction.DIR_2;
			maskMRect.mask = new MShapeItem[5];
			MShapeItem itemMRect = new MShapeItem();
			itemMRect.isStartPoint = true;
			itemMRect.isCheckSwap = true;
			itemMRect.isCheckMatch = true;
			itemMRect.isCheckColor = true;
			itemMRect.startDirection = Direction.DIR_2;
			itemMRect.position = new PVector2(0, 0);
			maskMRect.mask[0] = itemMRect;

			itemMRect = new MShapeItem();
			itemMRect.isSide = true;
			itemMRect.isCheckSwap = true;
			itemMRect.position = new PVector2(0, 1);
			maskMRect.mask[1] = itemMRect;
			itemMRect = new MShapeItem();
			itemMRect.isCheckMatch = true;
			itemMRect.isCheckColor = true;
			itemMRect.position = new PVector2(0, 2);
			maskMRect.mask[2] = itemMRect;
			itemMRect = new MShapeItem();
			itemMRect.isCheckMatch = true;
			itemMRect.isCheckColor = true;
			itemMRect.position = new PVector2(1, 1);
			maskMRect.mask[3] = itemMRect;

			itemMRect = new MShapeItem();
			itemMRect.isCheckMatch = true;
			itemMRect.isCheckColor = true;
			itemMRect.position = new PVector2(1, 2);
			maskMRect.mask[4] = itemMRect;
			return maskMRect;
		}
		/// <summary>
		/// Three-in-a-line pattern with the side in the middle: colour cells (1, -1) and (1, 1) sit
		/// on either side of the side cell (1, 0). The three-in-a-line masks are the only pattern
		/// masks that leave isBooster unset, and they alone have LOW priority.
		/// </summary>
		MShapeStep createM3ShapeType1() {
			MShapeStep maskM3 = new MShapeStep();
			maskM3.isCanRotate = true;
			maskM3.isHaveSide = true;
			maskM3.typeMatch = TypeMatchShape.MASK_MATCH3;
			maskM3.priority = TypePriority.LOW;
			maskM3.startDirection = Direction.DIR_3;
			// Four cells: start, side and the two colour cells that complete the run of three.
			maskM3.mask = new MShapeItem[4];
			MShapeItem itemM3 = new MShapeItem();
			itemM3.isStartPoint = true;
			itemM3.isCheckSwap = true;
			itemM3.isCheckMatch = true;
			itemM3.isCheckColor = true;
			itemM3.startDirection = Direction.DIR_3;
			itemM3.position = new PVector2(0, 0);
			maskM3.mask[0] = itemM3;

			itemM3 = new MShapeItem();
			itemM3.isSide = true;
			itemM3.isCheckSwap = true;
			itemM3.position = new PVector2(1, 0);
			maskM3.mask[1] = itemM3;
			itemM3 = new MShapeItem();
			itemM3.isCheckMatch = true;
			itemM3.isCheckColor = true;
			itemM3.position = new PVector2(1, 1);
			maskM3.mask[2] = itemM3;
			itemM3 = new MShapeItem();
			itemM3.isCheckMatch = true;
			itemM3.isCheckColor = true;
			itemM3.position = new PVector2(1, -1);
			maskM3.mask[3] = itemM3;
			return maskM3;
		}
		/// <summary>
		/// Side at (-1, 0) with DIR_1, and colour cells (-1, -1) and (-1, -2). Here the side is the
		/// end of the run from (-1, -2) to (-1, 0), not its middle.
		/// </summary>
		MShapeStep createM3ShapeType2() {
			MShapeStep maskM3 = new MShapeStep();
			maskM3.isCanRotate = true;
			maskM3.isHaveSide = true;
			maskM3.typeMatch = TypeMatchShape.MASK_MATCH3;
			maskM3.priority = TypePriority.LOW;
			maskM3.startDirection = Direction.DIR_1;
			maskM3.mask = new MShapeItem[4];
			MShapeItem itemM3 = new MShapeItem();
			itemM3.isStartPoint = true;
			itemM3.isCheckSwap = true;
			itemM3.isCheckMatch = true;
			itemM3.isCheckColor = true;
			itemM3.startDirection = Direction.DIR_1;
			itemM3.position = new PVector2(0, 0);
			maskM3.mask[0] = itemM3;

			itemM3 = new MShapeItem();
			itemM3.isSide = true;
			itemM3.isCheckSwap = true;
			itemM3.position = new PVector2(-1, 0);
			maskM3.mask[1] = itemM3;
			itemM3 = new MShapeItem();
			itemM3.isCheckMatch = true;
			itemM3.isCheckColor = true;
			itemM3.position = new PVector2(-1, -1);
			maskM3.mask[2] = itemM3;
			itemM3 = new MShapeItem();
			itemM3.isCheckMatch = true;
			itemM3.isCheckColor = true;
			itemM3.position = new PVector2(-1, -2);
			maskM3.mask[3] = itemM3;
			return maskM3;
		}
		/// <summary>
		/// Mirror of type 2 in the second coordinate: the run goes from (-1, 0) to (-1, 2), with
		/// the side at the end nearest the start.
		/// </summary>
		MShapeStep createM3ShapeType3() {
			MShapeStep maskM3 = new MShapeStep();
			maskM3.isCanRotate = true;
			maskM3.isHaveSide = true;
			maskM3.typeMatch = TypeMatchShape.MASK_MATCH3;
			maskM3.priority = TypePriority.LOW;
			maskM3.startDirection = Direction.DIR_1;
			maskM3.mask = new MShapeItem[4];
			MShapeItem itemM3 = new MShapeItem();
			itemM3.isStartPoint = true;
			itemM3.isCheckSwap = true;
			itemM3.isCheckMatch = true;
			itemM3.isCheckColor = true;
			itemM3.startDirection = Direction.DIR_1;
			itemM3.position = new PVector2(0, 0);
			maskM3.mask[0] = itemM3;

			itemM3 = new MShapeItem();
			itemM3.isSide = true;
			itemM3.isCheckSwap = true;
			itemM3.position = new PVector2(-1, 0);
			maskM3.mask[1] = itemM3;
			itemM3 = new MShapeItem();
			itemM3.isCheckMatch = true;
			itemM3.isCheckColor = true;
			itemM3.position = new PVector2(-1, 1);
			maskM3.mask[2] = itemM3;
			itemM3 = new MShapeItem();
			itemM3.isCheckMatch = true;
			itemM3.isCheckColor = true;
			itemM3.position = new PVector2(-1, 2);
			maskM3.mask[3] = itemM3;
			return maskM3;
		}
		/// <summary>
		/// Straight-line case. The side (0, 1) and the colour cells (0, 2) and (0, 3) lie on the
		/// same line as the start (0, 0). Start, side and run are therefore four cells in a row,
		/// with the run of three from (0, 1) to (0, 3).
		/// </summary>
		MShapeStep createM3ShapeType4() {
			MShapeStep maskM3 = new MShapeStep();
			maskM3.isCanRotate = true;
			maskM3.isHaveSide = true;
			maskM3.typeMatch = TypeMatchShape.MASK_MATCH3;
			maskM3.priority = TypePriority.LOW;
			maskM3.startDirection = Direction.DIR_2;
			maskM3.mask = new MShapeItem[4];
			MShapeItem itemM3 = new MShapeItem();
			itemM3.isStartPoint = true;
			itemM3.isCheckSwap = true;
			itemM3.isCheckMatch = true;
			itemM3.isCheckColor = true;
			itemM3.startDirection = Direction.DIR_2;
			itemM3.position = new PVector2(0, 0);
			maskM3.mask[0] = itemM3;

			itemM3 = new MShapeItem();
			itemM3.isSide = true;
			itemM3.isCheckSwap = true;
			itemM3.position = new PVector2(0, 1);
			maskM3.mask[1] = itemM3;
			// These two colour cells continue past the side along the second coordinate, the same
			// direction the start looks in under DIR_2.
			itemM3 = new MShapeItem();
			itemM3.isCheckMatch = true;
			itemM3.isCheckColor = true;
			itemM3.position = new PVector2(0, 2);
			maskM3.mask[2] = itemM3;
			itemM3 = new MShapeItem();
			itemM3.isCheckMatch = true;
			itemM3.isCheckColor = true;
			itemM3.position = new PVector2(0, 3);
			maskM3.mask[3] = itemM3;
			return maskM3;
		}
	}
}
