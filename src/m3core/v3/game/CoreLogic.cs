/*
 * Ties a match-three board to its rule services and gives callers one object for loading a level,
 * restarting it, filling the board, gating input and power-ups, and stepping through match
 * removal. The constructor builds the services and links them to each other. loadLevelConfig then
 * creates the field and a cloned target and hands both references to the services, so it must run
 * before restartGameLevel or any board query. restartGameLevel resets progress, applies preset
 * substrates and elements, and either fills the board at once or leaves a PRIMARY flag for the
 * next fillGameField. After input, action is called repeatedly: it drains pending deletions,
 * searches for new matches, and otherwise asks the analyzer for a next step, updating levelState
 * when nothing remains. A list of tutorial steps, the current index and the current step together
 * decide which positions and power-ups input may touch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace m3core.v3.game
{
    using m3core.v3.api;
    using m3core.v3.cmp;
    using m3core.v3.impl;
    using m3core.v3.impl.booster;
    using m3core.v3.service;
    using m3core.v3.type;
    using m3core.v3.game.api;
    using m3core.v3.game.cmp;

    /// <summary>
    /// Holds one field, target and level state at a time, shared by reference with every service
    /// wired below; reassigning field or target here does not reach the services unless it is
    /// pushed to them again, as loadLevelConfig, setTarget and debugConfigService do.
    /// </summary>
    public class CoreLogic
    {

        #region Property
        /// <summary>
        /// Reads true only when the raw flag is set and isCanUseTutorialMode allows it, so
        /// assigning true before a non-empty tutorial list is loaded still reads back false.
        /// </summary>
        public bool isTutorialMode
        {
            get { return isCanUseTutorialMode && _isTutorialMode; }
            set { _isTutorialMode = value; }
        }
        private bool _isTutorialMode;

        /// <summary>
        /// loadLevelConfig sets this and restartGameLevel clears it, so the first restart after a
        /// load keeps the palette indent at 0 and later restarts randomize it.
        /// </summary>
        public bool isFirstRun;

        /// <summary>
        /// Forwards to a static on GameInputSwap, so the value is shared by every CoreLogic and
        /// swap input, not held per instance.
        /// </summary>
        public bool isDebugSwap
        {
            get { return GameInputSwap.debugSwap; }
            set { GameInputSwap.debugSwap = value; }
        }
        public bool isHaveTutorialConfig
        {
            get { return tutorialConfigs != null; }
        }

        /// <summary>
        /// Counter kept by the deletion service across cascades; beginNewRemoveIteration sets it
        /// back to 1.
        /// </summary>
        public int numberIterativeDeletion
        {
            get { return sDeletionMatches.numberIterativeDeletion; }
        }

        /// <summary>
        /// loadTutorialConfig sets this to true when it receives a non-empty list; it gates both
        /// isTutorialMode and step changes in actionChangeTutorialConfig.
        /// </summary>
        public bool isCanUseTutorialMode;
        #endregion

        #region Variables
        /// <summary>
        /// Index into tutorialConfigs: 0 after activateTutoralMode and -1 after a restart.
        /// nextTutorialConfig and prevTutorialConfig move it without bounds, so it can point past
        /// either end, and then currentConfig is null.
        /// </summary>
        private int indexCurrentConfig;

        /// <summary>
        /// PRIMARY marks that restartGameLevel skipped the first fill, so the next fillGameField
        /// does the initial pass (unpreset elements and first analysis) and then falls back to
        /// DEFAULT.
        /// </summary>
        private TypeFillingField typeFillingField = TypeFillingField.DEFAULT;

        /// <summary>
        /// Preset elements placed by the last restartGameLevel, kept so they can also be returned
        /// in the init package.
        /// </summary>
        private List<IElement> presetsElements;

        /// <summary>
        /// Step that gates input while tutorial mode is on; null lets isInputableInTutorial and
        /// isPowerUpSelectedItems accept everything.
        /// </summary>
        private SGTutorialConfig currentConfig;
        private List<SGTutorialConfig> tutorialConfigs;
        public LevelConfig levelConfig;

        /// <summary>
        /// Target is a clone of the level config's target, so progress recorded here leaves the
        /// config's copy untouched.
        /// </summary>
        public ITarget target;
        public IField field;
        /// <summary>
        /// Set to STILL_PLAYING on restart and recomputed by updateLevelState when no further
        /// packages come from action, or to NO_MORE_MOVES by shufflingField.
        /// </summary>
        public LevelState levelState;

        /// <summary>
        /// currentInput is the input the player is using; typeInput follows it except while a
        /// power-up is active, when activatePowerUp switches it to the power-up's input type and
        /// deactivePowerUp switches it back.
        /// </summary>
        public IInput baseInput;
        public IInput currentInput;
        public TypeInput typeInput;
        /// <summary>
        /// Registry of inputs keyed by their type; the constructor registers the base swap input.
        /// </summary>
        Dictionary<TypeInput, IInput> inputManager = new Dictionary<TypeInput, IInput>();

        public PowerUpManager powerUpManager;

        /// <summary>
        /// Rule services built and wired in the constructor; their field and target references are
        /// filled in by loadLevelConfig.
        /// </summary>
        public ServiceSloughingField sSloughingField;
        public ServiceDeletionMatches sDeletionMatches;
        public ServiceCreateFieldElements sCreateElements;
        public ServiceFieldAnalyzer sFieldAnalyzer;
        public ServiceFireworksSteps sFireworksSteps;
        public ServiceShufflingField sShufflingField;
        public ServiceSearchStepMatch sSearchSteps;
        public ServiceSearchMatch sSearchMatch;
        public ServiceConnectorDesigns sConnectorDesigns;
        public ServiceIntellij sIntellij;



        #endregion

        #region Constructor
        /// <summary>
        /// Builds each service and then links them. A service must exist before it is assigned into
        /// another, so the creation order below matches the assignments that follow.
        /// </summary>
        public CoreLogic()
        {
            typeFillingField = TypeFillingField.DEFAULT;

            //input
            baseInput = new GameInputSwap(this);
            currentInput = baseInput;
            typeInput = currentInput.typeInput;

            inputManager.Add(typeInput, currentInput);

            powerUpManager = new PowerUpManager(this);

            sCreateElements = new ServiceCreateFieldElements();
            // With the cache on, the id-based getGElement and getGSubstrate overloads can find
            // objects through the creator's caches; restartGameLevel replaces that cache on every
            // restart.
            sCreateElements.isUsingCache = true;

            sFieldAnalyzer = new ServiceFieldAnalyzer();
            sFieldAnalyzer.sCreateElements = sCreateElements;

            sSloughingField = new ServiceSloughingField() { creator = sCreateElements };


            sDeletionMatches = new ServiceDeletionMatches();

            sDeletionMatches.sCreateElements = sCreateElements;

            sFieldAnalyzer.sDeletionMatches = sDeletionMatches;



            sSearchSteps = new ServiceSearchStepMatch();
            sSearchMatch = new ServiceSearchMatch();

            sShufflingField = new ServiceShufflingField();

            sConnectorDesigns = new ServiceConnectorDesigns();
            sFieldAnalyzer.sConnector = sConnectorDesigns;
            // Reaches into the deletion service's inner delete-items object, so this line relies
            // on ServiceDeletionMatches having created sDeleteItems during its own construction.
            sDeletionMatches.sDeleteItems.sConnectorDesigns = sConnectorDesigns;

            // The fireworks service gets the deletion and connector services through its
            // constructor, so setConnector must later update its sConnector property separately.
            sFireworksSteps = new ServiceFireworksSteps(sDeletionMatches, sConnectorDesigns);


            // The intellij service receives a back reference to this object and is shared by
            // deletion, analysis and shuffling; fillGameField uses it to colorize after a refill.
            sIntellij = new ServiceIntellij();
            sIntellij.core = this;
            sIntellij.sFieldAnalyzer = sFieldAnalyzer;
            sIntellij.sCreateElements = sCreateElements;
            sDeletionMatches.sIntellij = sIntellij;
            sFieldAnalyzer.sIntellij = sIntellij;
            sShufflingField.sIntellij = sIntellij;
            sShufflingField.sSearchStepMatch = sSearchSteps;

        }
        #endregion
        //-------------------------------------------------
        #region API

        //-------------------------------------------------
        #region GObject
        public void resetElementsMarksInField()
        {
            // Visits every cell and skips null boxes (cells with no box). It runs after fills and
            // match searches so that marks left by one pass do not leak into the next.
            for (int i = 0; i < field.size.i; i++)
            {
                for (int j = 0; j < field.size.j; j++)
                {
                    IBox box = field.boxes[i, j];
                    if (box != null)
                        box.resetElementMarks();
                }
            }
        }
        /// <summary>
        /// Method to get GTile
        /// </summary>
        /// <param name="id">int id item</param>
        /// <returns></returns>
        public GTile getGTile(int id)
        {
            // The id is a row-major index into the grid; getTile(int) splits it by the column
            // count.
            return GTile.convertToGObject(getTile(id));
        }
        /// <summary>
        /// Method to get GTile
        /// </summary>
        /// <param name="pos">vector of row and col</param>
        /// <returns></returns>
        public GTile getGTile(PVector2 pos)
        {
            // A null position yields null instead of being dereferenced.
            if (pos == null)
                return null;
            return getGTile(pos.i, pos.j);
        }
        /// <summary>
        /// Method to get GTile
        /// </summary>
        /// <param name="i">row</param>
        /// <param name="j">colm</param>
        /// <returns></returns>
        public GTile getGTile(int i, int j)
        {
            return GTile.convertToGObject(getTile(i, j));
        }


        /// <summary>
        /// Method to get GSubstrate
        /// </summary>
        /// <param name="pos">vector of row and col</param>
        /// <returns></returns>
        public GSubstrate getGSubstrate(PVector2 pos)
        {
            return getGSubstrate(pos.i, pos.j);
        }
        /// <summary>
        /// Method to get GSubstrate
        /// </summary>
        /// <param name="i">row</param>
        /// <param name="j">colm</param>
        /// <returns></returns>
        public GSubstrate getGSubstrate(int i, int j)
        {
            return GSubstrate.convertToGObject(getSubstrate(i, j));
        }
        /// <summary>
        /// Looks the substrate up by id in the creator's cache rather than by board position.
        /// </summary>
        public GSubstrate getGSubstrate(int id)
        {
            return GSubstrate.convertToGObject(sCreateElements.getSubstrateCacheById(id));
        }
        /// <summary>
        /// Method to alll items along the row
        /// </summary>
        /// <param name="idx">idx of row</param>
        /// <returns></returns>
        public List<GTile> getTilesAtRows(int idx)
        {
            // Cells whose tile converts to null are dropped, so the list can be shorter than the
            // column count and list positions need not match column indices.
            List<GTile> output = new List<GTile>();
            for (int j = 0; j < field.size.j; j++)
            {
                GTile item = getGTile(idx, j);
                if (item != null)
                    output.Add(item);
            }
            return output;
        }
        /// <summary>
        /// Trims a row to its visible span: hidden tiles before the first visible one and
        /// everything after the last visible one are left out. For row types [HIDE, HIDE, A, HIDE,
        /// B, HIDE], lastId is 4, columns 0 and 1 are skipped, column 2 clears next, and the result
        /// is [A, HIDE, B] with withHide true or [A, B] with it false.
        /// </summary>
        public List<GTile> getTilesAtRowsFF(int idx, bool withHide = true)
        {
            List<GTile> output = new List<GTile>();
            bool next = true;

            int lastId = getLastTileAtRows(idx);
            // -1 means the row has no visible tile, so the empty list is returned.
            if (lastId == -1)
            {
                return output;
            }

            for (int j = 0; j <= lastId; j++)
            {
                GTile item = getGTile(idx, j);
                if (item != null)
                {
                    // next stays true only until the first visible tile; once cleared, every later
                    // tile up to lastId is considered.
                    if (item.type != TypeTile.HIDE && next)
                    {
                        next = false;
                    }
                    if (!next)
                    {
                        if (withHide)
                        {
                            output.Add(item);
                        }
                        else
                        {
                            if (item.type != TypeTile.HIDE)
                            {
                                output.Add(item);
                            }
                        }
                    }
                }
            }
            return output;
        }
        /// <summary>
        /// Method to all items along the column
        /// </summary>
        /// <param name="idx">idx of column</param>
        /// <returns></returns>
        public List<GTile> getTilesAtColumns(int idx)
        {
            List<GTile> output = new List<GTile>();
            for (int i = 0; i < field.size.i; i++)
            {
                GTile item = getGTile(i, idx);
                if (item != null)
                    output.Add(item);
            }
            return output;
        }
        /// <summary>
        /// Column version of getTilesAtRowsFF; here the loop variable j walks rows down the given
        /// column.
        /// </summary>
        public List<GTile> getTilesAtColumnsFF(int idx, bool withHide = true)
        {
            List<GTile> output = new List<GTile>();
            bool next = true;

            int lastId = getLastTileAtColumns(idx);
            if (lastId == -1)
            {
                return output;
            }

            // The loop runs to the last visible row, so hidden tiles below it are never reached.
            for (int j = 0; j <= lastId; j++)
            {
                GTile item = getGTile(j, idx);
                if (item != null)
                {
                    if (item.type != TypeTile.HIDE && next)
                    {
                        next = false;
                    }
                    if (!next)
                    {
                        if (withHide)
                        {
                            output.Add(item);
                        }
                        else
                        {
                            if (item.type != TypeTile.HIDE)
                            {
                                output.Add(item);
                            }
                        }

                    }
                }
            }
            return output;
        }
        /// <summary>
        /// Method for get field of tiles
        /// </summary>
        /// <returns></returns>
        public GTile[,] getTilesField()
        {
            // Returns one entry per cell in the same [row, column] layout as field.tiles, unlike
            // the row and column lists, which drop empty cells.
            GTile[,] output = new GTile[field.size.i, field.size.j];

            for (int i = 0; i < field.size.i; i++)
            {
                for (int j = 0; j < field.size.j; j++)
                {
                    output[i, j] = GTile.convertToGObject(field.tiles[i, j]);
                }
            }

            return output;
        }
        /// <summary>
        /// Method return a list of elements that match the radius from the current 
        /// one
        /// </summary>
        /// <param name="position">position of current element</param>
        /// <returns></returns>
        public List<GElement> getGElementRing(PVector2 position)
        {
            // Collects the elements in the cells linked to the tile at position. It skips null
            // links, PORTAL_IN links and cells with no box or element. The position must map to a
            // tile, because its links are read without a null check.
            List<GElement> output = new List<GElement>();

            ITile tile = getTile(position);

            foreach (ITileLink<ITile> link in tile.links)
            {
                if (link == null)
                    continue;

                if (link.type == TypeLink.PORTAL_IN)
                    continue;

                ITile nextTile = link.tile;
                if (link.type == TypeLink.PORTAL_OUT)
                {
                    // A PORTAL_OUT link is resolved by asking the field for the tile in the link's
                    // direction instead of using link.tile.
                    nextTile = field.getTile(tile.position, link.direction);
                }

                IBox nextBox = getBox(nextTile.position);
                if (nextBox == null)
                    continue;


                if (nextBox.element != null)
                    output.Add(GElement.convertToGObject(nextBox.element));
            }

            return output;
        }
        /// <summary>
        /// Method to get GElement
        /// </summary>
        /// <param name="pos">vector of row and col</param>
        /// <returns></returns>
        public GElement getGElement(PVector2 pos)
        {
            if (pos == null)
                return null;
            return getGElement(pos.i, pos.j);
        }
        /// <summary>
        /// Method to get GElement
        /// </summary>
        /// <param name="i">row</param>
        /// <param name="j">colm</param>
        /// <returns></returns>
        public GElement getGElement(int i, int j)
        {
            // A cell with no box yields null instead of a converted element.
            IBox box = getBox(i, j);
            if (box == null)
                return null;
            return GElement.convertToGObject(box.element);
        }
        /// <summary>
        /// Method to get GElement
        /// </summary>
        /// <param name="id">int id item</param>
        /// <returns></returns>
        public GElement getGElement(int id)
        {
            // Looks the element up by id in the creator's element cache, so it does not depend on
            // where the element sits on the board.
            return GElement.convertToGObject(sCreateElements.getElementCacheById(id));
        }
        /// <summary>
        /// Метод для получения элемента, по направлению от вершины
        /// </summary>
        /// <param name="position">вершина</param>
        /// <param name="direction">направление</param>
        /// <returns></returns>
        public GElement getGElementByDirection(PVector2 position, Direction direction)
        {
            // Resolves the neighbor through the private IElement overload, which treats portal
            // links the same way getGElementRing does.
            IBox box = getBox(position);
            if (box == null)
                return null;
            return GElement.convertToGObject(getElementByDirection(box.element, direction));
        }

        /// <summary>
        /// Метод для получения элемента, по направлению от вершины
        /// </summary>
        /// <param name="element">элемент</param>
        /// <param name="direction">направление</param>
        /// <returns></returns>
        public GElement getGElementByDirection(GElement element, Direction direction)
        {
            if (element == null)
            {
                return null;
            }
            // Only the element's position is used, so the result reflects what is on the board
            // now, not the GElement snapshot.
            return getGElementByDirection(element.position, direction);
        }
        /// <summary>
        /// Метод для получения элементов на поле в виде GObject
        /// </summary>
        /// <returns></returns>
        public List<GElement> getGElements()
        {
            // Returns null rather than an empty list when the board holds no elements.
            return getElements();
        }
        /// <summary>
        /// Метод для получения элементов на поле в виде GObject
        /// </summary>
        /// <param name="condition">условие для вможности добавления</param>
        /// <returns></returns>
        public List<GElement> getGElements(Predicate<GElement> condition)
        {
            // The predicate runs only on non-null converted elements; the result is null when none
            // pass.
            return getElements(condition);
        }
        #endregion
        /// <summary>
        /// Метод для проверки, можно нажимать или нет
        /// </summary>
        /// <param name="position">вершина</param>
        /// <returns></returns>
        public bool isInputable(PVector2 position)
        {
            // In tutorial mode the step rules decide alone and the element's swap property is not
            // checked; otherwise the cell needs an element whose property allows swapping.
            if (isTutorialMode)
            {
                return isInputableInTutorial(position);
            }

            IBox box = getBox(position);

            if (box == null || box.element == null)
                return false;

            return box.element.property.swap;
        }
        /// <summary>
        /// Method to get the number of input items
        /// </summary>
        /// <returns>Количество элементов</returns>
        public int getInputCount()
        {
            // Uses the current typeInput, which reflects the active power-up while one is on;
            // types with no case count as 2, the same as a swap.
            switch (typeInput)
            {
                case TypeInput.TAP:
                    return 1;
                case TypeInput.SWAP:
                    return 2;
                case TypeInput.SELECT_ITEM_3:
                    return 3;
                default:
                    return 2;
            }
        }
        /// <summary>
        /// Method to get the number of input items
        /// </summary>
        /// <returns>Количество элементов</returns>
        public int getInputCount(TypeInput typeInput)
        {
            // Same table for a caller-given type; the parameter shadows the field of the same
            // name.
            switch (typeInput)
            {
                case TypeInput.TAP:
                    return 1;
                case TypeInput.SWAP:
                    return 2;
                case TypeInput.SELECT_ITEM_3:
                    return 3;
                default:
                    return 2;
            }
        }
        /// <summary>
        /// Метод активир усилителя
        /// </summary>
        /// <param name="powerUp">усливитель, которого нужно активировать</param>
        /// <returns></returns>
        public TypeActivePowerUp activatePowerUp(TypePower powerUp)
        {
            // The three tutorial checks must stay in this order: the null check comes first so the
            // next two can read currentConfig. A tutorial step allows activation only if it is a
            // POWER_UP_ENABLE step for exactly this power-up.
            if (isTutorialMode && currentConfig == null)
            {
                return TypeActivePowerUp.NO_ACTION;
            }

            if (isTutorialMode && currentConfig.type != TypeTutorial.POWER_UP_ENABLE)
            {
                return TypeActivePowerUp.NO_ACTION;
            }

            if (isTutorialMode && currentConfig.activePowerUp != powerUp)
            {
                return TypeActivePowerUp.NO_ACTION;
            }

            // On success typeInput switches to the power-up's own input type, so getInputCount
            // then reports how many cells that power-up needs.
            if (powerUpManager.activatePowerUp(powerUp) == TypeActivePowerUp.ACTIVATE)
            {
                typeInput = powerUpManager.activePowerUp.typeInput;
                return TypeActivePowerUp.ACTIVATE;
            }

            return TypeActivePowerUp.NO_ACTION;

        }
        /// <summary>
        /// Метод для выбора элементов для работы усилителя
        /// </summary>
        /// <param name="position">сект вершин</param>
        /// <returns></returns>
        public IPowerUpAffect powerUpSelected(params PVector2[] position)
        {
            // In tutorial mode each selected position must pass the current step's input rule;
            // null is returned both for a rejected selection and when no power-up is active.
            if (isTutorialMode && !isPowerUpSelectedItems(position))
            {
                return null;
            }

            if (powerUpManager.activePowerUp != null)
            {
                return powerUpManager.activePowerUp.selected(position);
            }

            return null;
        }
        /// <summary>
        /// Метод для деактивации усилителя
        /// </summary>
        /// <returns></returns>
        public TypeActivePowerUp deactivePowerUp()
        {
            // typeInput goes back to the current input's type only when the manager reports an
            // actual deactivation.
            if (powerUpManager.deactivatePowerUp() == TypeActivePowerUp.DEACTIVATE)
            {
                typeInput = this.currentInput.typeInput;
                return TypeActivePowerUp.DEACTIVATE;
            }
            return TypeActivePowerUp.NO_ACTION;
        }
        /// <summary>
        /// Метод для начала новой последовательности
        /// </summary>
        public void beginNewRemoveIteration()
        {
            // Starts a new cascade: the iteration counter restarts at 1 and the passive package
            // index at 0.
            sDeletionMatches.numberIterativeDeletion = 1;
            sDeletionMatches.indexPassivePackage = 0;
        }
        /// <summary>
        /// Метод для получения усилителя, по тиру
        /// </summary>
        /// <param name="typePower">Тир</param>
        /// <returns></returns>
        public BoosterMask getBoosterByType(TypePower typePower)
        {
            return sDeletionMatches.getBoosterByType(typePower);
        }
        /// <summary>
        /// Метод нициалиизации усилителя, требуемого начальными условиями
        /// </summary>
        /// <param name="typePower">тир усилителя</param>
        /// <param name="position">вершина, где находится усилитель</param>
        public void buildPowerUpActionPackage(TypePower typePower, PVector2 position)
        {
            sDeletionMatches.buildPowerUpPackage(typePower, position);
        }

        /// <summary>
        /// Метод для нахождения типа возможного усилителя, при соблении нескольких элеменов
        /// </summary>
        /// <param name="elementA">первый элеммент</param>
        /// <param name="elementB">второй элемент</param>
        /// <returns></returns>
        public TypePower getTypeComboBoosterByElemets(IElement elementA, IElement elementB)
        {
            // Combines the two elements' power types through the connector service; both elements
            // must be non-null.
            return sConnectorDesigns.findComboBooster(elementA.power, elementB.power);
        }
        /// <summary>
        /// Метод для инициализации комболбусителя, требуемых начальные условием
        /// </summary>
        /// <param name="boxA">Вершина 1, где будет построен комбиинрованный усилитель</param>
        /// <param name="boxB">Вершина 2, где будет удален комбинированный усилитель</param>
        public void buildBoosterCombo(IBox boxA, IBox boxB)
        {
            sDeletionMatches.managerBuildBoosterCombo(boxA, boxB);
        }
        /// <summary>
        /// Метод для поиска комбинации по 1 вершине
        /// </summary>
        /// <param name="position">вершина</param>
        /// <returns>Возвращает true, если комбинация найдена</returns>
        public bool findMatch(PVector2 position)
        {
            // Creates the container list on first use, then searches from one position. A
            // container found here is activated by the next action call, because
            // findAndActivateMatches runs a full board search only when this list is empty.
            if (sDeletionMatches.shapeContainers == null)
            {
                sDeletionMatches.shapeContainers = new List<MShapeContainer>();
            }
            MShapeContainer findedContainer = sSearchMatch.findMatch(position, true);
            if (findedContainer == null)
                return false;

            sDeletionMatches.shapeContainers.Add(findedContainer);
            return true;
        }
        /// <summary>
        /// Метод для первичного построения игрового поля или заполнения поля
        /// </summary>
        /// <returns></returns>
        public List<TrafficInstruction> fillGameField()
        {
            // In PRIMARY mode (restart without filling) the flag is cleared first, then the board
            // is filled, unpreset elements are applied and the first analysis runs. Otherwise the
            // fill is followed by colorizing through the intellij service. Both paths rewrite the
            // instructions through updateTrafficInstruction and clear marks.
            if (typeFillingField == TypeFillingField.PRIMARY)
            {
                typeFillingField = TypeFillingField.DEFAULT;
                List<TrafficInstruction> output = sSloughingField.sloughingField();
                levelConfig.applyUnPresetElements(field);
                updateTrafficInstruction(output);
                resetElementsMarksInField();
                sFieldAnalyzer.firstAnalyze();
                return output;
            }
            List<TrafficInstruction> instructions = sSloughingField.sloughingField();
            sIntellij.colorizeField();
            updateTrafficInstruction(instructions);
            resetElementsMarksInField();
            return instructions;
        }
        /// <summary>
        /// Метод для создания спец эффектов 
        /// </summary>
        /// <param name="position">вершина, где нужно будет расположить спец. эфект</param>
        public void addPointMatch(PVector2 position)
        {
            // Creates the list on first use and stores a new PVector2 built from position rather
            // than the caller's instance; action and findAndActivateMatches replace the list with
            // an empty one after each pass.
            if (sDeletionMatches.pointsMatches == null)
            {
                sDeletionMatches.pointsMatches = new List<PVector2>();
            }
            sDeletionMatches.pointsMatches.Add(new PVector2(position));
        }
        /// <summary>
        /// Метод для присваивания нового сервиса
        /// </summary>
        /// <param name="connector">новый сервис</param>
        public void setConnector(ServiceConnectorDesigns connector)
        {
            // Pushes the replacement connector into the fireworks, deletion, delete-items and
            // analyzer services so they share it with this object.
            this.sConnectorDesigns = connector;
            sFireworksSteps.sConnector = connector;
            sDeletionMatches.sConnectorDesigns = connector;
            sDeletionMatches.sDeleteItems.sConnectorDesigns = connector;
            sFieldAnalyzer.sConnector = connector;
        }
        /// <summary>
        /// Метод для установки комбинаций
        /// </summary>
        /// <param name="masks">массив комбинаций</param>
        public void setMaskMatchShapes(MShape[] masks)
        {
            sSearchMatch.setShapes(masks);
        }
        /// <summary>
        /// Метод для установки масок шагов
        /// </summary>
        /// <param name="masks">масики шагов</param>
        public void setMaskMatchSteps(MShapeStep[] masks)
        {
            sSearchSteps.setMasks(masks);
        }
        /// <summary>
        /// Метод для установки комбинаций усиоителей 
        /// </summary>
        /// <param name="boosters"></param>
        public void setMaskBoosters(List<BoosterMask> boosters)
        {
            // Stores the caller's list itself in the deletion service.
            sDeletionMatches.boosters = boosters;
        }
        /// <summary>
        /// Метод для уставноки недостоющих свойств элемементов
        /// </summary>
        /// <param name="properties"></param>
        public void setElemenetsProperty(List<EProperty> properties)
        {
            // A new dictionary replaces the old one, so properties set by an earlier call are
            // dropped before the given ones are added.
            sCreateElements.properties = new Dictionary<TypeElement, EProperty>();
            foreach (EProperty property in properties)
                sCreateElements.addEProperty(property);

        }
        /// <summary>
        /// Метод для передачи обучающего конфиг
        /// </summary>
        /// <returns></returns>
        public SGTutorial getCurrentTutorialConfig()
        {
            // Returns null when no step is current; otherwise numberStep carries the current
            // index.
            return convertTutorialConfig(currentConfig, indexCurrentConfig);
        }
        /// <summary>
        /// Метод для передачи всех обучающих конфигов
        /// </summary>
        /// <returns></returns>
        public SGTutorial[] getAllTutorialConfigs()
        {
            // Returns null for a missing or empty list; each step is converted with its list index
            // as numberStep.
            if (tutorialConfigs == null || tutorialConfigs.Count == 0)
            {
                return null;
            }

            SGTutorial[] tutorials = new SGTutorial[tutorialConfigs.Count];

            for (int q = 0; q < tutorials.Length; q++)
            {
                tutorials[q] = convertTutorialConfig(tutorialConfigs[q], q);
            }

            return tutorials;
        }

        /// <summary>
        /// Метод для преобразования обучающего конфига
        /// </summary>
        /// <param name="tutConfig"></param>
        /// <returns></returns>
        public SGTutorial convertTutorialConfig(SGTutorialConfig tutConfig, int idx = -1)
        {
            // idx -1 leaves numberStep at its default. Input positions are turned into the
            // elements on the board at the time of the call, and the path is copied into a new
            // array, so changing the result does not change the stored step.
            if (tutConfig == null)
                return null;

            SGTutorial oTutorial = new SGTutorial();

            if (idx != -1)
                oTutorial.numberStep = idx;

            oTutorial.type = tutConfig.type;
            oTutorial.activePowerUp = tutConfig.activePowerUp;

            if (tutConfig.inputPosition != null)
            {
                oTutorial.inputElements = new GElement[tutConfig.inputPosition.Count];
                for (int q = 0; q < oTutorial.inputElements.Length; q++)
                {
                    PVector2 position = tutConfig.inputPosition[q];
                    oTutorial.inputElements[q] = getGElement(position);
                }
            }

            if (tutConfig.path != null)
            {
                oTutorial.path = new Vector3[tutConfig.path.Count];
                for (int q = 0; q < oTutorial.path.Length; q++)
                {
                    Vector3 v = tutConfig.path[q];
                    oTutorial.path[q] = new Vector3(v.x, v.y, v.z);
                }
            }

            return oTutorial;
        }
        /// <summary>
        /// Метод для обработки уровня
        /// </summary>
        /// <param name="levelConfig">конфиг уровня</param>
        public void loadLevelConfig(LevelConfig levelConfig)
        {
            // Besides storing the config, this sets two static palette values shared across the
            // game and marks the next restart as the first run.
            isFirstRun = true;
            PaletteConfig.COLOR_PALETTE_INDENT = 0;
            PaletteConfig.isChangeColor = levelConfig.colorChange;
            this.levelConfig = levelConfig;

            // Loading a level drops any tutorial list, so loadTutorialConfig has to be called
            // after this, not before.
            tutorialConfigs = null;

            // A clone, so restartGameLevel's resetProgress and the deletion progress act on this
            // copy only.
            target = levelConfig.levelTarget.Clone();



            // The new field and target are handed to each service below; board queries and
            // restartGameLevel depend on this having run.
            field = levelConfig.createField();
            sIntellij.initAnalysis();
            sSloughingField.field = field;
            sSloughingField.levelConfig = levelConfig;


            sDeletionMatches.target = target;
            sDeletionMatches.field = field;
            sDeletionMatches.sDeleteItems.target = target;
            sDeletionMatches.sDeleteItems.field = field;

            sFieldAnalyzer.target = target;
            sFieldAnalyzer.field = field;

            sFireworksSteps.target = target;
            sFireworksSteps.field = field;

            sShufflingField.target = target;
            sShufflingField.field = field;

            sSearchMatch.field = field;
            sSearchSteps.field = field;

        }

        /// <summary>
        /// Same service wiring as the end of loadLevelConfig, but with the field and target already
        /// held, without creating new ones; use it after replacing either from outside.
        /// </summary>
        public void debugConfigService()
        {
            sIntellij.initAnalysis();
            sSloughingField.field = field;
            sSloughingField.levelConfig = levelConfig;


            sDeletionMatches.target = target;
            sDeletionMatches.field = field;
            sDeletionMatches.sDeleteItems.target = target;
            sDeletionMatches.sDeleteItems.field = field;

            sFieldAnalyzer.target = target;
            sFieldAnalyzer.field = field;

            sFireworksSteps.target = target;
            sFireworksSteps.field = field;

            sShufflingField.target = target;
            sShufflingField.field = field;

            sSearchMatch.field = field;
            sSearchSteps.field = field;
        }

        /// <summary>
        /// Метод для обработки обучающего конфига
        /// </summary>
        /// <param name="tutorialCofig">обучающий конфиг</param>
        public void loadTutorialConfig(List<SGTutorialConfig> tutorialCofig)
        {
            // Enables tutorial use only for a non-empty list; a null or empty list is stored but
            // leaves isCanUseTutorialMode as it was.
            tutorialConfigs = tutorialCofig;
            if (tutorialConfigs != null)
            {
                if (tutorialConfigs.Count > 0)
                {
                    isCanUseTutorialMode = true;
                }
            }
        }
        /// <summary>
        /// Метод для обновления цели
        /// </summary>
        /// <param name="newTarget">цель</param>
        public void setTarget(ITarget newTarget)
        {
            // Updates the deletion, analyzer and fireworks services; the shuffling and
            // delete-items services keep the reference loadLevelConfig gave them.
            target = newTarget;
            sDeletionMatches.target = target;
            sFieldAnalyzer.target = target;
            sFireworksSteps.target = target;
        }



        /// <summary>
        /// Метод активации обучающего режима
        /// </summary>
        public void activateTutoralMode()
        {
            // Selects step 0 but does not turn the mode flag on; input gating starts only once
            // isTutorialMode is set or a step change through actionChangeTutorialConfig turns it
            // on. A null first step turns the flag off.
            if (tutorialConfigs == null || tutorialConfigs.Count == 0)
            {
                isTutorialMode = false;
                return;
            }

            if (!isCanUseTutorialMode)
            {
                return;
            }

            indexCurrentConfig = 0;
            currentConfig = tutorialConfigs[indexCurrentConfig];
            if (currentConfig == null)
            {
                isTutorialMode = false;
            }

        }
        /// <summary>
        /// Метод для перехода к следующему шагу обучения
        /// </summary>
        public void nextTutorialConfig()
        {
            // The index moves even past the end. With 3 steps at index 2, next makes it 3, clears
            // currentConfig and turns the mode off; a following prevTutorialConfig returns to 2
            // and restores step 2.
            indexCurrentConfig++;
            actionChangeTutorialConfig(indexCurrentConfig);
        }
        /// <summary>
        /// Метод для перехода к предыдущему шагу обучения
        /// </summary>
        public void prevTutorialConfig()
        {
            indexCurrentConfig--;
            actionChangeTutorialConfig(indexCurrentConfig);
        }
        /// <summary>
        /// Метод для получения обучающего конфига, соответсвующих следующему шагу 
        /// </summary>
        /// <returns></returns>
        public SGTutorial getNextTutorialConfig()
        {
            // Only looks ahead: the index stays the same, and numberStep is not set because no
            // index is passed to the conversion.
            return convertTutorialConfig(getTutorialConfig(indexCurrentConfig + 1));
        }
        /// <summary>
        /// Метод для получения обучающего конфига, соответсвующих прыдыдущему шагу 
        /// </summary>
        /// <returns></returns>
        public SGTutorial getPrevTutorialConfig()
        {
            return convertTutorialConfig(getTutorialConfig(indexCurrentConfig - 1));
        }
        /// <summary>
        /// Метод для получения обучающего конфига, соответсвующего шагу 
        /// </summary>
        /// <returns></returns>
        public SGTutorial getTutorialConfigByStep(int step)
        {
            // An out-of-range step gives null.
            return convertTutorialConfig(getTutorialConfig(step));
        }
        /// <summary>
        /// Метод для перехода на опредленный шаг обучения
        /// </summary>
        /// <param name="step">номер шага</param>
        /// <returns>Обучающий конфиг</returns>
        public SGTutorial changeTutorialConfigByStep(int step)
        {
            // Sets the index and step without touching the mode flag; an out-of-range step leaves
            // currentConfig null and returns null.
            this.indexCurrentConfig = step;
            this.currentConfig = getTutorialConfig(step);

            return getCurrentTutorialConfig();
        }
        /// <summary>
        /// Метод рестарта игры
        /// </summary>
        /// <param name="fillingField">если true, то происходит перезаполнение игрового поля</param>
        /// <returns></returns>
        public PackageInit restartGameLevel(bool fillingField = true)
        {
            // Except on the first run after a load, the palette indent is drawn from 1 to
            // DEF_MAX_COLORS inclusive, since Random.Next excludes its upper bound.
            if (!isFirstRun)
            {
                PaletteConfig.COLOR_PALETTE_INDENT = new System.Random().Next(1, PaletteConfig.DEF_MAX_COLORS + 1);
            }

            isFirstRun = false;

            currentConfig = null;
            _isTutorialMode = false;
            // -1 makes the next nextTutorialConfig land on step 0; the tutorial flag and step are
            // cleared together.
            indexCurrentConfig = -1;

            // Drops any power-up input and returns to the base swap input before the power-up
            // itself is deactivated.
            currentInput = baseInput;
            typeInput = currentInput.typeInput;


            powerUpManager.deactivatePowerUp();

            levelState = LevelState.STILL_PLAYING;

            beginNewRemoveIteration();

            // A new element cache is made before substrates and presets are applied, because both
            // are built through sCreateElements.
            sCreateElements.createNewCacheElements();

            target.resetProgress();
            field.resetBoxes();
            PackageInit pPackageInit = new PackageInit();
            pPackageInit.setPresetSubstrates(
                this.levelConfig.applySubstrate(sCreateElements, field));
            this.presetsElements =
                this.levelConfig.applyPresetElemenets(sCreateElements, field);
            pPackageInit.setPresetElements(this.presetsElements);

            // PRIMARY is set unconditionally and cleared at once when filling here; with
            // fillingField false it stays, so the caller's next fillGameField performs the initial
            // fill.
            typeFillingField = TypeFillingField.PRIMARY;
            if (fillingField)
            {
                typeFillingField = TypeFillingField.DEFAULT;
                List<TrafficInstruction> instructions = sSloughingField.sloughingField();
                levelConfig.applyUnPresetElements(field);
                updateTrafficInstruction(instructions);
                pPackageInit.trafficInstructions = instructions;
                resetElementsMarksInField();
                sFieldAnalyzer.firstAnalyze();
            }


            // Intellij analysis and its color tracking restart after the board is built, whichever
            // fill path was taken.
            sIntellij.initAnalysis();
            this.sIntellij.sColorize.resetColorsInvolved();

            return pPackageInit;
        }
        /// <summary>
        /// Метод для последовательного удаления элементов и заполнения поля
        /// </summary>
        /// <returns>Если null, то идет расчет очков за выстрелы и бустеры. Если не null, 
        /// то происходистпоследовательный удаление и заполнение
        /// </returns>
        public List<IPackage> action()
        {
            // Drains pending deletion work first. Only when the deletion service has nothing left
            // does a new match search run, so calling action in a loop until it returns null plays
            // out a whole cascade.
            List<IPackage> packages = this.sDeletionMatches.activation();

            if (packages != null)
            {

                target.checkStars();
                target.checkTarget();

                // The points are cleared after each returned batch so effect points from one pass
                // are not reused by the next.
                this.sDeletionMatches.pointsMatches = new List<PVector2>();
                return packages;
            }

            return findAndActivateMatches();
        }
        /// <summary>
        /// Method for find steps, that could make match
        /// </summary>
        /// <returns></returns>
        public List<StepMatch> findStepMatches()
        {
            // Marks are cleared first because the step search marks elements as it goes.
            resetElementsMarksInField();
            List<StepMatch> steps = sSearchSteps.findAllStepMatch(true, TypePriority.ALL);
            return steps;
        }
        /// <summary>
        /// Method, called boosters, which had been built before
        /// </summary>
        /// <returns></returns>
        public List<IPackage> detonateBoosters()
        {
            // Sets active on each element that can match and carries a power type, then has the
            // deletion service fire all active boosters at once.
            for (int i = 0; i < field.size.i; i++)
            {
                for (int j = 0; j < field.size.j; j++)
                {
                    IBox box = field.boxes[i, j];
                    if (box == null)
                        continue;
                    if (box.element == null)
                        continue;
                    if (!box.element.property.match)
                        continue;
                    if (box.element.power == TypePower.NONE)
                        continue;
                    box.element.active = true;
                }
            }

            return sDeletionMatches.activationActiveBoosters(null);
        }
        /// <summary>
        /// Method to reborne field
        /// </summary>
        /// <returns></returns>
        public List<GElement> shufflingField()
        {
            List<GElement> output = new List<GElement>();
            // The shuffled elements are returned as GElements for the view; the level is then
            // checked for any remaining step match.
            List<IElement> changeElements = sShufflingField.shufflingFieldByTarget(2);
            foreach (IElement element in changeElements)
            {
                output.Add(GElement.convertToGObject(element));
            }
            // If the search finds no step even after shuffling, the level ends with no moves left.
            if (sSearchSteps.findAllStepMatch(false, TypePriority.LOW) == null)
                this.levelState = LevelState.NO_MORE_MOVES;
            return output;
        }
        /// <summary>
        /// Method for update states of level
        /// </summary>
        public void updateCurrentStateLevel()
        {
            this.levelState = updateLevelState();
        }
        #endregion
        //----------------------------------------------------

        #region private Methods
        private void actionChangeTutorialConfig(int idx)
        {
            // A missing list only turns the flag off and keeps the old step; a list that may not
            // be used clears both. Otherwise an index inside the list selects that step and turns
            // the mode on, and any other index leaves currentConfig null with the mode off.
            if (tutorialConfigs == null)
            {
                _isTutorialMode = false;
                return;
            }


            if (!isCanUseTutorialMode)
            {
                currentConfig = null;
                _isTutorialMode = false;
                return;
            }

            currentConfig = null;
            if (idx >= 0 && idx <= tutorialConfigs.Count - 1)
            {
                currentConfig = tutorialConfigs[idx];
                _isTutorialMode = true;
            }

            if (currentConfig == null)
            {
                _isTutorialMode = false;
            }
        }
        /// <summary>
        /// Метод обновления адреса для перехода
        /// </summary>
        /// <param name="instructions">инстпукции датвиения</param>
        private void updateTrafficInstruction(List<TrafficInstruction> instructions)
        {
            // The last Traffic entry of each instruction is where the element ended up. Its
            // GElement is read from that landing cell and replaces the instruction's element, but
            // with the position set back to where the move started so the view can animate from
            // there. Each instruction needs at least one Traffic entry and an element at its
            // landing cell.
            for (int i = 0; i < instructions.Count; i++)
            {
                TrafficInstruction instruction = instructions[i];

                Traffic last = instruction.instruction[instruction.instruction.Count - 1];
                PVector2 startPosition = instructions[i].element.position;
                GElement element = getGElement(last.position);
                instructions[i].element = element;
                instructions[i].element.position = startPosition;
                startPosition = null;
            }
        }
        /// <summary>
        /// Метод для добавления в список элементов, которые нужно создать
        /// </summary>
        /// <param name="instructions">инстркции перемещения</param>
        /// <returns></returns>
        private List<IElement> getAddingElements(List<TrafficInstruction> instructions)
        {
            // For each instruction whose element was newly created, takes the element now sitting
            // at the landing cell of its last Traffic entry.
            List<IElement> output = new List<IElement>();
            for (int i = 0; i < instructions.Count; i++)
            {
                if (instructions[i].element.isCreate)
                {
                    TrafficInstruction instruction = instructions[i];
                    Traffic last = instruction.instruction[instruction.instruction.Count - 1];
                    output.Add(this.field.getBox(last.position).element);
                }
            }
            return output;
        }
        /// <summary>
        /// Метод для получения обучающего конфига
        /// </summary>
        /// <param name="idx">идентификатор конфига</param>
        /// <returns></returns>
        private SGTutorialConfig getTutorialConfig(int idx)
        {
            // Gives null for a missing list or any index outside 0 to Count - 1 instead of
            // throwing.
            if (tutorialConfigs == null)
                return null;
            if (idx < 0)
                return null;
            if (idx > tutorialConfigs.Count - 1)
                return null;

            return tutorialConfigs[idx];
        }
        /// <summary>
        /// Метод для выявления индекса крайнего возможного элемента в строке
        /// </summary>
        /// <param name="idx">идентификатр строки</param>
        /// <returns></returns>
        private int getLastTileAtRows(int idx)
        {
            // Returns the highest column with a non-hidden tile, or -1 if there is none; for [A,
            // HIDE, B, HIDE] the result is 2.
            int lastId = -1;
            for (int j = 0; j < field.size.j; j++)
            {
                ITile item = getTile(idx, j);
                if (item != null && item.typeTile != TypeTile.HIDE)
                {
                    lastId = j;
                }
            }
            return lastId;
        }
        /// <summary>
        /// Метод для выявления индекса крайнего возможного элемента в столбце
        /// </summary>
        /// <param name="idx">идентификатр стоблицы</param>
        /// <returns></returns>
        private int getLastTileAtColumns(int idx)
        {
            int lastId = -1;
            for (int i = 0; i < field.size.i; i++)
            {
                ITile item = getTile(i, idx);
                if (item != null && item.typeTile != TypeTile.HIDE)
                {
                    lastId = i;
                }
            }
            return lastId;
        }
        private ITile getTile(IBox box)
        {
            return field.getTile(box);
        }

        private ITile getTile(PVector2 pos)
        {
            return field.getTile(pos);
        }
        /// <summary>
        /// Row-major split by column count: on an 8-column field, id 19 gives row 19 / 8 = 2 and
        /// column 19 % 8 = 3.
        /// </summary>
        private ITile getTile(int id)
        {
            int j = field.size.j;
            return getTile(id / j, id % j);
        }
        private ITile getTile(int i, int j)
        {
            return field.getTile(i, j);
        }

        private IBox getBox(ITile tile)
        {
            return field.getBox(tile);
        }
        private IBox getBox(PVector2 pos)
        {
            return field.getBox(pos);
        }
        private IBox getBox(int i, int j)
        {
            return field.getBox(i, j);
        }
        /// <summary>
        /// The list is created only when the first element is found, so an empty board yields null.
        /// </summary>
        private List<GElement> getElements()
        {
            List<GElement> output = null;

            IBox[,] boxes = field.boxes;

            for (int i = 0, iCol = field.size.i; i < iCol; i++)
            {
                for (int j = 0, jRow = field.size.j; j < jRow; j++)
                {
                    IBox box = boxes[i, j];
                    GElement gObject = GElement.convertToGObject(box.element);
                    if (gObject == null)
                        continue;
                    if (output == null)
                        output = new List<GElement>();
                    output.Add(gObject);
                }
            }


            return output;
        }
        private List<GElement> getElements(Predicate<GElement> condition)
        {
            List<GElement> output = null;

            IBox[,] boxes = field.boxes;

            for (int i = 0, iCol = field.size.i; i < iCol; i++)
            {
                for (int j = 0, jRow = field.size.j; j < jRow; j++)
                {
                    IBox box = boxes[i, j];
                    GElement element = GElement.convertToGObject(box.element);

                    if (element == null)
                        continue;

                    if (!condition(element))
                        continue;

                    if (output == null)
                        output = new List<GElement>();

                    output.Add(element);
                }
            }


            return output;
        }


        private ISubstrate getSubstrate(PVector2 pos)
        {
            return getSubstrate(pos.i, pos.j);
        }
        private ISubstrate getSubstrate(int i, int j)
        {
            IBox box = getBox(i, j);

            if (box == null)
                return null;

            return box.substrate;
        }

        private IElement getElementByDirection(PVector2 position, Direction direction)
        {
            IBox box = getBox(position);
            return getElementByDirection(box.element, direction);
        }
        /// <summary>
        /// The tile's links are indexed by the Direction value, so DIR_NON is rejected before
        /// indexing. A PORTAL_IN link gives no neighbor, a PORTAL_OUT link is resolved through
        /// field.getTile in that direction, and any other link follows its tile.
        /// </summary>
        private IElement getElementByDirection(IElement element, Direction direction)
        {
            if (element == null || direction == Direction.DIR_NON)
                return null;

            // The element's parent is what locates its tile; the element's position is not used
            // here.
            ITile tile = getTile(element.parent);

            if (tile.links[(int)direction] == null || tile.links[(int)direction].type == TypeLink.PORTAL_IN)
            {
                return null;
            }
            else
            {
                if (tile.links[(int)direction].type == TypeLink.PORTAL_OUT)
                {
                    tile = field.getTile(tile.position, direction);
                }
                else
                {
                    tile = tile.links[(int)direction].tile;
                }
            }
            IBox box = getBox(tile);
            if (box == null)
                return null;

            return box.element;
        }

        /// <summary>
        /// Returns the smaller board dimension; a 9 by 7 field gives 7.
        /// </summary>
        private int getMinSizeField()
        {
            return field.size.i >= field.size.j ? field.size.j : field.size.i;
        }
        /// <summary>
        /// Метод для нахождения комбинаций на поле и их последовательной активации
        /// </summary>
        /// <returns>Спиок пакетов инструкций</returns>
        private List<IPackage> findAndActivateMatches()
        {
            // A full board search runs only when no containers are queued, so a match queued by
            // findMatch is activated without searching again.
            if (this.sDeletionMatches.shapeContainers == null ||
                this.sDeletionMatches.shapeContainers.Count == 0)
                findMatchShapes();


            List<IPackage> packages = sDeletionMatches.activation();
            // Stars and target are checked after every activation, even when it produced no
            // packages.
            target.checkStars();
            target.checkTarget();

            // With no match, the analyzer's packages are returned; only when that also yields
            // nothing is the level state recomputed.
            if (packages == null) //если комбинаций нет, попробовать найти варианты хода
            {
                packages = this.sFieldAnalyzer.analyze();
            }

            if (packages == null)
            {
                this.levelState = updateLevelState();
            }

            sDeletionMatches.pointsMatches = new List<PVector2>();

            return packages;
        }
        /// <summary>
        /// Метод для нахождения комбинаций на поле
        /// </summary>
        private void findMatchShapes()
        {
            // Replaces any queued containers with the full search result, then clears the marks
            // the search left.
            sDeletionMatches.shapeContainers = sSearchMatch.findAllMatches();
            resetElementsMarksInField();
        }
        /// <summary>
        /// Метод для определения состояния игры
        /// </summary>
        /// <returns>Возвращает состояние игры</returns>
        private LevelState updateLevelState()
        {
            // For a completed non high-score target, moves left give FIREWORK and none give
            // COMPLETE. A completed high-score target keeps playing while moves remain and
            // completes at 0. An incomplete target keeps playing while moves remain. Every other
            // case, such as an incomplete target at 0 or a negative count, gives FAIL.
            if (target.complete)
            {
                if (target.type != TypeTarget.HIGHT_SCORE && target.limitation.currentValue > 0)
                {
                    return LevelState.FIREWORK;
                }

                if (target.type != TypeTarget.HIGHT_SCORE && target.limitation.currentValue == 0)
                {
                    return LevelState.COMPLETE;
                }


                if (target.type == TypeTarget.HIGHT_SCORE && target.limitation.currentValue > 0)
                {
                    return LevelState.STILL_PLAYING;
                }

                if (target.type == TypeTarget.HIGHT_SCORE && target.limitation.currentValue == 0)
                {
                    return LevelState.COMPLETE;
                }
            }
            else
            {
                if (target.limitation.currentValue > 0)
                {
                    return LevelState.STILL_PLAYING;
                }
            }

            return LevelState.FAIL;
        }
        /// <summary>
        /// Метод для проверки можно ли нажимать на вершину в обучении
        /// </summary>
        /// <param name="pi"></param>
        /// <param name="pj"></param>
        /// <returns></returns>
        private bool isActiveElement(int pi, int pj)
        {
            // Linear scan of the current step's input positions; currentConfig and its list must
            // be non-null.
            for (int i = 0; i < currentConfig.inputPosition.Count; i++)
            {
                PVector2 position = currentConfig.inputPosition[i];
                if (position.equalsPosition(pi, pj))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Метод для проверки вершины в отучении
        /// </summary>
        /// <param name="position">вершина</param>
        /// <returns></returns>
        private bool isInputableInTutorial(PVector2 position)
        {
            // With no current step every position is accepted. A POWER_UP_SET step needs the
            // step's power-up to be active and the position to be listed; a MATCH_SET step needs
            // only the listed position; any other step type rejects all board input.
            if (currentConfig == null)
                return true;

            if (currentConfig.type == TypeTutorial.POWER_UP_SET)
            {
                if (powerUpManager.activePowerUp == null)
                {
                    return false;
                }
                if (powerUpManager.activePowerUp.typePower != currentConfig.activePowerUp)
                {
                    return false;
                }

                return currentConfig.isInputPosition(position);
            }
            else if (currentConfig.type == TypeTutorial.MATCH_SET)
            {
                return currentConfig.isInputPosition(position);
            }

            return false;
        }
        /// <summary>
        /// Метода дляпроверки, подсвечивать нужный уусиоитель или нет
        /// </summary>
        /// <param name="powerUp"></param>
        /// <returns></returns>
        private bool isPowerUpTutorial(TypePower powerUp)
        {
            // With no current step every power-up counts as part of the tutorial; otherwise the
            // step decides.
            if (currentConfig == null)
            {
                return true;
            }

            return currentConfig.isPowerUpTutorial(powerUp);
        }
        /// <summary>
        /// Метод для проверки элементов при иметоде усилителя
        /// </summary>
        /// <param name="positions"></param>
        /// <returns></returns>
        private bool isPowerUpSelectedItems(PVector2[] positions)
        {
            // Every position must pass the step's input rule; an empty array passes.
            if (currentConfig == null)
                return true;
            for (int i = 0; i < positions.Length; i++)
            {
                if (!isInputableInTutorial(positions[i]))
                    return false;
            }
            return true;
        }
        #endregion
    }
}
