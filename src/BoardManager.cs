/*
 * Generates a square puzzle board of dice, aisles and portal pairs, records the steps that
 * produced it as hints, and spawns the matching Unity objects. SetupBoard places portal pairs on
 * the ground grid once, then rebuilds the object grid again and again: it scatters aisles, drops
 * each goal die (on a portal end when that cell is free) and lets DivideDice split it recursively
 * into smaller dice, until CheckValidDiceTile and the arithmetic dice budget accept the layout.
 * Each split or warp is pushed onto the shared hints list as a TurnElement holding snapshot copies
 * of the tiles involved. InstantiateGround and InstantiateObjects then turn the two Tile grids
 * into scene objects, and CreateHints builds one hint panel per recorded step.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;
using Random = UnityEngine.Random;

public class BoardManager : MonoBehaviour
{
	public GameObject dicePrefab;
	public GameObject emptyTilePrefab;
	public GameObject aisleHorzPrefab;
	public GameObject aisleVertPrefab;
	public GameObject portalPrefab;
	public GameObject arithDicePrefab;
	public GameObject floorTilePrefab;

    /// <summary>
    /// Dice and aisle layer, indexed [x, y]; rebuilt from scratch on every generation attempt in
    /// SetupBoard, so references taken during a rejected attempt point at discarded tiles.
    /// </summary>
    public Tile[,] objectTiles;
    /// <summary>
    /// Portal layer, indexed [x, y]; built once per SetupBoard call, before the retry loop, so
    /// every attempt keeps the same portals.
    /// </summary>
    public Tile[,] groundTiles;

    /// <summary>
    /// Board bounds used by every grid loop and bounds test; set only through SetBoardSize.
    /// </summary>
    private int boardMaxWidth;
    private int boardMaxHeight;

    /// <summary>
    /// Chance, in percent, that a split makes an arithmetic die; it is compared against a roll in 0
    /// to 100, and 0 turns arithmetic dice off.
    /// </summary>
    private int arithDiceRates = 0;
    /// <summary>
    /// Arithmetic dice still allowed in the current attempt; reset from the stage at the start of
    /// each attempt and decremented as each one is placed.
    /// </summary>
    private int arithDiceNum = 0;

    /// <summary>
    /// Generation steps in the order they happened; replaced with a new list at the start of each
    /// attempt so a rejected board leaves no steps behind.
    /// </summary>
    public List<TurnElement> hints;

    /// <summary>
    /// Values an arithmetic die may take when split off a die of value num, read from row num - 1;
    /// the source die goes on as num minus that value. With num 2, picking -1 leaves the source at
    /// 3; with num 6, picking 2 leaves it at 4. Splitting stops at 1, so DivideDice does not reach
    /// the first row.
    /// </summary>
    private int[,] arithDicePoss = new int[,] {
        {-3,-2,-1},
        {-3,-2,-1},
        {-2,-1, 1},
        {-1, 1, 2},
        {-1, 1, 2},
        { 1, 2, 3}
    };

    private void Awake()
    {

    }

    public void AddHint(TurnElement elem)
    {
        hints.Add(elem);
    }

    /// <summary>
    /// Removes and returns the most recently added hint, so steps come back in reverse generation
    /// order; gives null when there is no list or it is empty.
    /// </summary>
    public TurnElement Pop()
    {
        if (hints == null || hints.Count == 0) 
        {
            return null;
        }
        TurnElement elem = hints[hints.Count - 1];
        hints.RemoveAt(hints.Count - 1);
        return elem;
    }

    /// <summary>
    /// SetupBoard passes the same value for both, giving a square board.
    /// </summary>
    public void SetBoardSize(int width, int height)
    {
        boardMaxWidth = width;
        boardMaxHeight = height;
    }

    /// <summary>
    /// Picks a uniformly random element and removes it, so the same tile is never handed out twice
    /// from one pool. The list must be non-empty: an empty list gives index 0 and the indexer
    /// throws.
    /// </summary>
    public Tile GetRandomTile(List<Tile> list)
    {
        int rand = Random.Range(0, list.Count);
        Tile t = list[rand];
        list.RemoveAt(rand);
        return t;
    }

    /// <summary>
    /// Fills every cell with a floor sprite under a shared "Floor" object, reusing that object if
    /// one already exists, and registers each sprite with GameManager.
    /// </summary>
    public void Setupfloor(int level)
    {
        GameObject floorHolder = GameObject.Find("Floor");
        if (floorHolder == null)
        {
            floorHolder = new GameObject();
            floorHolder.name = "Floor";
        }
        for (int x = 0; x < boardMaxWidth; x++)
        {
            for (int y = 0; y < boardMaxHeight; y++)
            {
                GameObject tile = Instantiate(floorTilePrefab, new Vector3(x, y), Quaternion.identity);
                tile.transform.parent = floorHolder.transform;
                GameManager.instance.currentFloorTiles.Add(tile);
            }
        }
    }

    /// <summary>
    /// Tint for portal pair i: one channel is lowered to 1 - (i + 1) * 0.2 while the others stay at
    /// 1, the lowered channel cycling red, green, blue with i % 3. Pair 0 gets (0.8, 1, 1), pair 1
    /// gets (1, 0.6, 1), pair 2 gets (1, 1, 0.4), pair 3 gets (0.2, 1, 1).
    /// </summary>
    public Vector4 GetIndexColor(int i)
    {
        int mod = i % 3;
        if (mod == 1)
        {
            return new Vector4(1f, (float)(1 - (i+1) * 0.2), 1f, 1f);
        }
        else if (mod == 2)
        {
            return new Vector4(1f, 1f, (float)(1 - (i + 1) * 0.2), 1f);
        }
        else
        {
            return new Vector4((float)(1 - (i + 1) * 0.2), 1f, 1f, 1f);
        }
    }

    /// <summary>
    /// Rejects an aisle that sits on the border across its own axis or touches another aisle of the
    /// same orientation along that axis. The border test comes first, which keeps the neighbour
    /// lookups inside the grid. Tiles of any other type pass.
    /// </summary>
    public bool CheckValidAisleTile(Tile t)
    {
        if (t.type == Tile.Type.AisleHorz)
        {
            if (t.x == 0 || t.x == boardMaxWidth - 1)
            {
                return false;
            }
            if (objectTiles[t.x + 1, t.y].type == Tile.Type.AisleHorz
                || objectTiles[t.x - 1, t.y].type == Tile.Type.AisleHorz)
            {
                return false;
            }
        }
        if (t.type == Tile.Type.AisleVert)
        {
            if (t.y == 0 || t.y == boardMaxHeight - 1)
            {
                return false;
            }
            if (objectTiles[t.x, t.y + 1].type == Tile.Type.AisleVert
                || objectTiles[t.x, t.y - 1].type == Tile.Type.AisleVert)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Accepts the layout only if each aisle has a die, plain or arithmetic, on both ends along its
    /// axis, and each portal pair has a die on one end while the other end, or one of its four
    /// in-bounds neighbours, also holds one. The aisle neighbour lookups rely on
    /// CheckValidAisleTile having kept aisles off the matching border.
    /// </summary>
    public bool CheckValidDiceTile(List<Tile> aisleList, List<Tile> portalList)
    {
        for (int i = 0; i < aisleList.Count; i++)
        {
            if (aisleList[i].type == Tile.Type.AisleHorz)
            {
                if ((objectTiles[aisleList[i].x + 1, aisleList[i].y].type != Tile.Type.Dice
                    && objectTiles[aisleList[i].x + 1, aisleList[i].y].type != Tile.Type.ArithDice)
                    || (objectTiles[aisleList[i].x - 1, aisleList[i].y].type != Tile.Type.Dice
                    && objectTiles[aisleList[i].x - 1, aisleList[i].y].type != Tile.Type.ArithDice))
                {
                    return false;
                }
            }
            else if (aisleList[i].type == Tile.Type.AisleVert)
            {
                if ((objectTiles[aisleList[i].x, aisleList[i].y + 1].type != Tile.Type.Dice
                    && objectTiles[aisleList[i].x, aisleList[i].y + 1].type != Tile.Type.ArithDice)
                    || (objectTiles[aisleList[i].x, aisleList[i].y - 1].type != Tile.Type.Dice
                    && objectTiles[aisleList[i].x, aisleList[i].y - 1].type != Tile.Type.ArithDice))
                {
                    return false;
                }
            }
        }

        // portalList holds one tile of each pair; its otherSide link gives the far end. An
        // unlinked tile fails the board.
        for (int i = 0; i < portalList.Count; i++)
        {
            int x1 = portalList[i].x;
            int y1 = portalList[i].y;
            Tile otherSide = portalList[i].otherSide;
            if (otherSide == null) 
            {
                return false;
            }
            int x2 = otherSide.x;
            int y2 = otherSide.y;

            if (objectTiles[x1, y1].type != Tile.Type.Dice
                && objectTiles[x1, y1].type != Tile.Type.ArithDice
                && objectTiles[x2, y2].type != Tile.Type.Dice
                && objectTiles[x2, y2].type != Tile.Type.ArithDice
                )
            {
                return false;
            }
            bool isNextToPortal = false;
            //포탈근처에 주사위가 아예 없으면 넘어감
            if (objectTiles[x1, y1].type == Tile.Type.Dice
                || objectTiles[x1, y1].type == Tile.Type.ArithDice)
            {
                // With a die on the first end, the far end passes if it or any neighbour holds a
                // die; each bounds test precedes its lookup, so portals at the edge do not index
                // outside the grid.
                if (objectTiles[x2, y2].type == Tile.Type.Dice
                    || objectTiles[x2, y2].type == Tile.Type.ArithDice
                    || ((x2+1 < boardMaxWidth) && (objectTiles[x2 + 1, y2].type == Tile.Type.Dice
                        || objectTiles[x2 + 1, y2].type == Tile.Type.ArithDice))
                    || ((y2 + 1 < boardMaxHeight) && (objectTiles[x2, y2 + 1].type == Tile.Type.Dice
                        || objectTiles[x2, y2 + 1].type == Tile.Type.ArithDice))
                    || ((x2 - 1 >= 0) && (objectTiles[x2 - 1, y2].type == Tile.Type.Dice
                        || objectTiles[x2 - 1, y2].type == Tile.Type.ArithDice))
                    || ((y2 - 1 >= 0) && (objectTiles[x2, y2 - 1].type == Tile.Type.Dice
                        || objectTiles[x2, y2 - 1].type == Tile.Type.ArithDice)))
                {
                    isNextToPortal = true;
                }
            }
            else if (objectTiles[x2, y2].type == Tile.Type.Dice
                || objectTiles[x2, y2].type == Tile.Type.ArithDice)
            {
                // Mirror case: the die is on the far end, so the first end and its neighbours are
                // searched.
                if (objectTiles[x1, y1].type == Tile.Type.Dice
                    || objectTiles[x1, y1].type == Tile.Type.ArithDice
                    || ((x1 + 1 < boardMaxWidth) && (objectTiles[x1 + 1, y1].type == Tile.Type.Dice
                        || objectTiles[x1 + 1, y1].type == Tile.Type.ArithDice))
                    || ((y1 + 1 < boardMaxHeight) && (objectTiles[x1, y1 + 1].type == Tile.Type.Dice
                        || objectTiles[x1, y1 + 1].type == Tile.Type.ArithDice))
                    || ((x1 - 1 >= 0) && (objectTiles[x1 - 1, y1].type == Tile.Type.Dice
                        || objectTiles[x1 - 1, y1].type == Tile.Type.ArithDice))
                    || ((y1 - 1 >= 0) && (objectTiles[x1, y1 - 1].type == Tile.Type.Dice
                        || objectTiles[x1, y1 - 1].type == Tile.Type.ArithDice)))
                {
                    isNextToPortal = true;
                }
            }

            if (!isNextToPortal)
            { //포탈 양쪽 가장자리에 다 비어있는 타일이말이 안되지.
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Stage data and goal dice come from GameManager, so GameManager.instance must have
    /// currentStageInfo and goalDices ready before this is called.
    /// </summary>
    public void SetupBoard(int level, int mapSize)
    {
        SetBoardSize(mapSize, mapSize);

        Setupfloor(level);
        List<Tile> objectPositions = null;
        bool again;
        int iter = 0;
        DataManager.Stage stageInfo = GameManager.instance.currentStageInfo;
        // Pool of cells still free for portals; every pick removes its tile.
        List<Tile> groundPositions = new List<Tile>();

        //Generate Ground
        groundTiles = new Tile[boardMaxWidth, boardMaxHeight];

        for (int x = 0; x < boardMaxWidth; x++)
        {
            for (int y = 0; y < boardMaxHeight; y++)
            {
                groundTiles[x, y] = new Tile();
                groundTiles[x, y].SetPosition(x, y);
                groundPositions.Add(groundTiles[x, y]);
            }
        }

        List<Tile> portalList = new List<Tile>();
        // Places stage.portal pairs. The first end is removed from the pool before the second is
        // drawn, so the two ends are always different cells.
        for (int i = 0; i < stageInfo.portal; i++)
        {
            //A
            Tile one = GetRandomTile(groundPositions);

            //B
            bool retry = false;
            Tile two;
            // continue in a do-while jumps to the condition, so leaving retry false draws again;
            // only a pick not orthogonally next to the first end is removed from the pool and ends
            // the loop. With the first end at (2,2), (2,3) is rejected while (3,3) is kept.
            do
            {
                int rand = UnityEngine.Random.Range(0, groundPositions.Count);
                two = groundPositions[rand];
                if (one.x == two.x && (one.y == two.y + 1 || one.y == two.y-1))
                {//포탈란 인접한 경우 탈락
                    retry = false;
                    continue;
                }
                if (one.y == two.y && (one.x == two.x + 1 || one.x == two.x-1))
                {//포탈간 인접한 경우 탈락
                    retry = false;
                    continue;
                }

                groundPositions.RemoveAt(rand);
                retry = true;
            } while (!retry);

            // Ends are linked both ways so a lookup from either side reaches the other.
            one.type = Tile.Type.Portal;
            two.type = Tile.Type.Portal;
            one.otherSide = two;
            two.otherSide = one;

            one.SetAdditionalColor(GetIndexColor(i));
            two.SetAdditionalColor(GetIndexColor(i));

            // Only the first end is listed; the second is reached through otherSide.
            portalList.Add(one);
        }

        arithDiceRates = stageInfo.arithDiceRate;
        //주사위 쪼개지지않으면 다시하기
        do
        {
            // Each pass starts from a fresh object grid, free list and hint list and restores the
            // arithmetic dice budget, so nothing from a rejected attempt carries over.
            arithDiceNum = stageInfo.maxArithDice;
            hints = new List<TurnElement>();
            again = true;
            iter++;
            objectTiles = new Tile[boardMaxWidth, boardMaxHeight];
            objectPositions = new List<Tile>();

            for (int x = 0; x < boardMaxWidth; x++)
            {
                for (int y = 0; y < boardMaxHeight; y++)
                {
                    objectTiles[x, y] = new Tile();
                    objectTiles[x, y].SetPosition(x, y);
                    objectPositions.Add(objectTiles[x, y]);
                }
            }

            List<Tile> aisleList = new List<Tile>();
            // Aisles are placed before any dice, so splitting later treats them as fixed
            // obstacles.
            for (int i = 0; i < stageInfo.aisle; i++)
            {
                Tile aisleTile = GetRandomTile(objectPositions);

                aisleTile.type = UnityEngine.Random.Range(0, 2) == 0 ? Tile.Type.AisleHorz : Tile.Type.AisleVert;
                // A rejected tile is reset to None and returned to the pool before the next draw,
                // so it may be drawn again with a new random orientation; the loop ends once a
                // tile off the portals passes CheckValidAisleTile.
                while (groundTiles[aisleTile.x, aisleTile.y].type == Tile.Type.Portal
                    || !CheckValidAisleTile(aisleTile))
                { //안되면 타일 위치바꿈.
                    aisleTile.type = Tile.Type.None;
                    objectPositions.Add(aisleTile);
                    aisleTile = GetRandomTile(objectPositions);
                    aisleTile.type = UnityEngine.Random.Range(0, 2) == 0 ? Tile.Type.AisleHorz : Tile.Type.AisleVert;
                }

                aisleList.Add(aisleTile);
            }

            // One root die per goal value. Goal i goes onto the i-th portal's first end unless an
            // earlier split already put a die there; otherwise, and for goals beyond the portal
            // count, onto a random free cell.
            for (int i = 0; i < GameManager.instance.goalDices.Count; i++)
            {
                int num = GameManager.instance.goalDices[i];
                // With no free cell left the attempt is marked failed, yet the loop still walks
                // the remaining goals without placing them.
                if (objectPositions.Count == 0)
                {
                    again = false;
                    continue;
                }
                Tile objectTile = null;
                if (portalList.Count > i) {
                    if (objectTiles[portalList[i].x, portalList[i].y].type == Tile.Type.Dice ||
                        objectTiles[portalList[i].x, portalList[i].y].type == Tile.Type.ArithDice) {
                        objectTile = GetRandomTile(objectPositions);
                    }
                    else {
                        objectTile = objectTiles[portalList[i].x, portalList[i].y];
                        objectPositions.Remove(objectTiles[portalList[i].x, portalList[i].y]);
                    }
                } else {
                    objectTile = GetRandomTile(objectPositions);
                }

                // The root's own hint is recorded before its splits, so it sits below them in the
                // list and Pop returns it last.
                TurnElement hintElem = new TurnElement();
                objectTile.type = Tile.Type.Dice;
                objectTile.diceNumber = num;
                hintElem.AddTile(objectTile);
                hintElem.GoalTile = true;
                AddHint(hintElem);

                // warpAllow is false for the root, so a goal die placed on a portal is split in
                // place rather than warped first.
                bool isSucceed = DivideDice(objectTile, num, num, false, objectPositions);

                if (!isSucceed)
                    again = false;
            }

            // The board is regenerated when an aisle is not flanked by dice on both sides, or a
            // portal lacks a die on one side with a die next to the other, or not all required
            // arithmetic dice were placed while the stage's rate allows any.
            if (!CheckValidDiceTile(aisleList, portalList) || (arithDiceNum > 0 && arithDiceRates > 0))
            { //오류있으면 다시
                again = false;
            }
        } while (!again);

        // Only the accepted layout is turned into scene objects.
        InstantiateGround();
        InstantiateObjects();
    }

    /// <summary>
    /// Replaces any previous "Ground" object and creates a portal sprite, tinted with its pair
    /// colour, for every portal cell; other ground cells get no object.
    /// </summary>
    public void InstantiateGround()
    {
        GameObject groundHolder = GameObject.Find("Ground");
        if (groundHolder != null) Destroy(groundHolder);

        groundHolder = new GameObject();
        groundHolder.name = "Ground";

        for (int x = 0; x < boardMaxWidth; x++)
        {
            for (int y = 0; y < boardMaxHeight; y++)
            {

                GameObject toInstantiate = null;

                if (groundTiles[x, y].type == Tile.Type.Portal)
                {
                    toInstantiate = Instantiate(portalPrefab, new Vector3(x, y), Quaternion.identity);
                    Vector4 color = groundTiles[x, y].GetAdditionalColor();
                    SpriteRenderer spr = toInstantiate.GetComponent<SpriteRenderer>();
                    if (spr != null) {
                        spr.material.color = color;
                    }
                    GameManager.instance.currentGroundTiles.Add(toInstantiate);
                }

                if (toInstantiate != null)
                    toInstantiate.transform.parent = groundHolder.transform;
            }
        }
    }

    /// <summary>
    /// Rebuilds two holders: plain and arithmetic dice go under "Board" and into currentDices,
    /// aisles under "FixedObject" and into currentObjects. Old holders are destroyed first so
    /// repeated calls do not stack boards; cells of any other type create nothing.
    /// </summary>
    public void InstantiateObjects()
    {
        //Instantiate FixedObjects
        GameObject fixedObjectHolder = GameObject.Find("FixedObject");
        if (fixedObjectHolder != null)
            Destroy(fixedObjectHolder);

        fixedObjectHolder = new GameObject();
        fixedObjectHolder.name = "FixedObject";

        //destroy existing board
        GameObject oldBoard = GameObject.Find("Board");
        if (oldBoard != null) Destroy(oldBoard);

        GameObject BoardHolder = new GameObject();
        BoardHolder.name = "Board";
        for (int x = 0; x < boardMaxWidth; x++)
        {
            for (int y = 0; y < boardMaxHeight; y++)
            {
                GameObject toInstantiate = null;

                if (objectTiles[x, y].type == Tile.Type.Dice)
                {
                    toInstantiate = Instantiate(dicePrefab, new Vector3(x, y), Quaternion.identity);
                    toInstantiate.GetComponent<Dice>().Initiate(objectTiles[x, y].diceNumber);
                    GameManager.instance.currentDices.Add(toInstantiate);
                    toInstantiate.transform.parent = BoardHolder.transform;

                }
                else if (objectTiles[x, y].type == Tile.Type.ArithDice)
                {
                    toInstantiate = Instantiate(arithDicePrefab, new Vector3(x, y), Quaternion.identity);
                    toInstantiate.GetComponent<Dice>().Initiate(objectTiles[x, y].diceNumber);
                    GameManager.instance.currentDices.Add(toInstantiate);
                    toInstantiate.transform.parent = BoardHolder.transform;
                }
                else if (objectTiles[x, y].type == Tile.Type.AisleHorz)
                {
                    toInstantiate = Instantiate(aisleHorzPrefab, new Vector3(x, y), Quaternion.identity);
                    toInstantiate.transform.parent = fixedObjectHolder.transform;
                    GameManager.instance.currentObjects.Add(toInstantiate);
                }
                else if (objectTiles[x, y].type == Tile.Type.AisleVert)
                {
                    toInstantiate = Instantiate(aisleVertPrefab, new Vector3(x, y), Quaternion.identity);
                    toInstantiate.transform.parent = fixedObjectHolder.transform;
                    GameManager.instance.currentObjects.Add(toInstantiate);
                }
            }
        }
    }

    /// <summary>
    /// Spawns one die at the given position under the existing "Board" object and registers it in
    /// currentDices; the prefab is chosen by kind, and Initiate receives the face value.
    /// </summary>
    public void InstantiateDice(float x, float y, int dicenumber, DiceHistory.ObjectKind objectType)
    {
        GameObject toInstantiate = null;
        if(objectType == DiceHistory.ObjectKind.Dice)
        {
            toInstantiate = Instantiate(dicePrefab
            , new Vector3(x, y), Quaternion.identity);
        }else if(objectType == DiceHistory.ObjectKind.ArithDice){
            toInstantiate = Instantiate(arithDicePrefab
            , new Vector3(x, y), Quaternion.identity);
        }
        toInstantiate.GetComponent<Dice>().Initiate(dicenumber);
        GameObject board = GameObject.Find("Board");
        toInstantiate.transform.parent = board.transform;
        GameManager.instance.currentDices.Add(toInstantiate); //for level clear
    }

    //주사위 한개를 쪼갬.
    private bool DivideDice(Tile objectTile, int num, int rootNum, bool warpAllow = true, List<Tile> tilePositions = null)
    {
        // Sets this tile's value and takes it off the free list, then may warp it through a portal
        // and splits it into two neighbouring dice, recursing until each plain die reaches 1.
        // tilePositions must be the current free list. Returns false when the portal end is
        // unlinked or every direction is out of bounds, blocked, or leads to a split whose halves
        // both fail.
        objectTile.SetDiceNumber(num);
        tilePositions.Remove(objectTile);

        /* portal branch */
        if (groundTiles[objectTile.x, objectTile.y].type == Tile.Type.Portal && warpAllow)
        {
            // On a portal with warping allowed, a roll at or below 0.3 moves the die to the linked
            // end if that cell is empty; otherwise it falls through and splits here.
            float prob = UnityEngine.Random.Range(0f, 1f);
            if (prob <= 0.3f)
            {
                Tile otherSide = groundTiles[objectTile.x, objectTile.y].otherSide;
                if (otherSide == null) {
                    //로직오류...
                    return false;
                }
                Tile nextTile = objectTiles[otherSide.x , otherSide.y];
                if (nextTile.type == Tile.Type.None)
                {
                    // The whole die moves; one hint records both the new cell and the emptied one.
                    nextTile.type = Tile.Type.Dice;
                    nextTile.diceNumber = objectTile.diceNumber;
                    objectTile.type = Tile.Type.None;
                    objectTile.diceNumber = 0;
                    TurnElement hintElem = new TurnElement();
                    hintElem.AddTile(nextTile);
                    hintElem.AddTile(objectTile);
                    AddHint(hintElem);

                    // Warping is off for the far end so the die cannot bounce straight back; the
                    // far end leaves the free list through the recursive call's own Remove.
                    return DivideDice(nextTile, num, rootNum, false, tilePositions);
                }
            }
        }
        
        // A die of 1 cannot be split further, which ends the recursion along this branch.
        if (num <= 1) //num == 0이면 오류....
        {
            return true;
        }

        // Each direction is drawn at random and removed, so each one is tried at most once per
        // call.
        List<Vector2> randDirection = new List<Vector2>();
        randDirection.Add(Vector2.up);
        randDirection.Add(Vector2.down);
        randDirection.Add(Vector2.right);
        randDirection.Add(Vector2.left);

        //4방향을 무작위로 순서대로 나열.
        while (randDirection.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, randDirection.Count);
            Vector2 direction = randDirection[index];
            randDirection.RemoveAt(index);

            Vector2 nextBlockPos = new Vector2(objectTile.x, objectTile.y);
            nextBlockPos += direction;

            if (!(nextBlockPos.x >= 0 && nextBlockPos.x < boardMaxWidth 
                && nextBlockPos.y >= 0 && nextBlockPos.y < boardMaxHeight))
            { //범위 오버
                if (randDirection.Count == 0) 
                {
                    return false; //랜덤방향 다 실패하면 false 
                }
                continue;
            }
            
            //통로에 부딪힐 시 바로 이전 방향과 이어진 통로면 2칸이동, 이전 방향 아니면 1칸이동
            if (objectTiles[(int)nextBlockPos.x, (int)nextBlockPos.y].type == Tile.Type.AisleHorz)
            {
                // Moving left or right onto a horizontal aisle jumps over it to the cell beyond;
                // moving up or down leaves the target on the aisle itself, which then fails the
                // empty-cell test below. From (2,3) moving right onto an aisle at (3,3), the
                // target becomes (4,3).
                if (direction == Vector2.left || direction == Vector2.right)
                {
                    nextBlockPos += direction;
                }
            }
            else if (objectTiles[(int)nextBlockPos.x, (int)nextBlockPos.y].type == Tile.Type.AisleVert)
            {
                if (direction == Vector2.up || direction == Vector2.down)
                {
                    nextBlockPos += direction;
                }
            }

            //Validating warp
            if (nextBlockPos.x >= 0 && nextBlockPos.x < boardMaxWidth
                && nextBlockPos.y >= 0 && nextBlockPos.y < boardMaxHeight
                && objectTiles[(int)nextBlockPos.x, (int)nextBlockPos.y].type == Tile.Type.None)
            {
                // Counts recursive halves that could not be split down; the direction is abandoned
                // only when this reaches 2.
                int failedHalves = 0;
                // The new cell briefly holds num so that the plain branch's AddTile copy, which
                // subtracts 1 for a split die, records num - 1.
                objectTiles[(int)nextBlockPos.x, (int)nextBlockPos.y].type = Tile.Type.Dice;
                objectTiles[(int)nextBlockPos.x, (int)nextBlockPos.y].diceNumber = num; //set number temporary

                //Arithmetic dice handling
                bool isArithDice = false;
                // Only while budget and rate allow: a roll at or below the rate spends one from
                // the budget. With a rate of 25, about a quarter of splits qualify.
                if (arithDiceNum > 0 && arithDiceRates > 0)
                {
                    float roll = UnityEngine.Random.Range(0f, 100f);
                    if (roll <= arithDiceRates)
                    {
                        arithDiceNum--;
                        isArithDice = true;
                    }
                }

                //arith dice's branch
                if (isArithDice)
                {
                    // The new cell becomes an arithmetic die with a table value and is never split
                    // further; only the source goes on, with num - leftNum. For num 4 and rand 0,
                    // leftNum is -1 and the source continues as 5. Both hint values are stored
                    // unsplit, so no 1 is subtracted.
                    int rand = UnityEngine.Random.Range(0, 3);
                    int leftNum = arithDicePoss[num - 1, rand];
                    objectTiles[(int)nextBlockPos.x, (int)nextBlockPos.y].diceNumber = leftNum;
                    objectTiles[(int)nextBlockPos.x, (int)nextBlockPos.y].type = Tile.Type.ArithDice;
                    // Removed from the free list here because this cell does not go through
                    // DivideDice.
                    tilePositions.Remove(objectTiles[(int)nextBlockPos.x, (int)nextBlockPos.y]);

                    TurnElement hintElem = new TurnElement();
                    hintElem.AddTileWithNumber(objectTile, num - leftNum, false);
                    hintElem.AddTileWithNumber(objectTiles[(int)nextBlockPos.x, (int)nextBlockPos.y],
                                               leftNum, false);
                    AddHint(hintElem);

                    if (!DivideDice(objectTile, num - leftNum, rootNum, true, tilePositions))
                    {
                        failedHalves++;
                    }
                }
                else //branch for normal dices
                {
                    // Plain split: the source and the new cell both continue as num - 1, so a 3
                    // becomes two 2s, and each 2 later becomes two 1s.
                    TurnElement hintElem = new TurnElement();
                    hintElem.AddTileWithNumber(objectTile, num, true);
                    hintElem.AddTile(objectTiles[(int)nextBlockPos.x, (int)nextBlockPos.y], true);
                    AddHint(hintElem);

                    if (!DivideDice(objectTile, num - 1, rootNum, true, tilePositions))
                        failedHalves++;
                    if (!DivideDice(objectTiles[(int)nextBlockPos.x, (int)nextBlockPos.y], num - 1, rootNum, true, tilePositions))
                        failedHalves++;
                }

                // Only the plain branch can reach 2; a single failed half still counts as success
                // and returns true.
                if (failedHalves == 2) //quit iteration if both target couldn't be expanded
                {
                    if (randDirection.Count == 0) //if this is last direction trial
                    {
                        return false;
                    }
                    continue;
                }
                return true;
            }
            else
            {
                if (randDirection.Count == 0) //if this is last direction trial
                {
                    return false;
                }
                continue;
            }
        }
        return true;
    }

    /// <summary>
    /// Builds the hint display under the scene's "HintBoard": one child "pan" + i per hint, each
    /// holding a sprite per changed tile. Sorting order i * 10 stacks later hints above earlier
    /// ones, with a ground overlay at i * 10 + 1 over its tile. The list then goes to HintBoard and
    /// the board is hidden; without hints nothing happens.
    /// </summary>
    public void CreateHints()
    {
        if (hints == null || hints.Count == 0)
        {
            return;
        }
        GameObject hintObject = GameObject.Find("HintBoard");
        
        hintObject.GetComponent<HintBoard>().SetHintSize(hints.Count);

        // Plain dice sprites are indexed by value - 1, so a die of 1 uses sprite 0.
        Sprite[] diceSprites = Resources.LoadAll<Sprite>(GameConstants.DICE_IDLE_IMG);
        Sprite[] arithDiceSprites = null;
        if (GameManager.instance.currentStageInfo.maxArithDice > 0)
        {
            // Arithmetic sprites are loaded only when the stage allows arithmetic dice, the only
            // case in which generation places any.
            arithDiceSprites = Resources.LoadAll<Sprite>(GameConstants.ARITHDICE_IDLE_IMG);
        }

        for (int i = 0; i < hints.Count; i++)
        {
            GameObject hintPanObject = new GameObject();
            hintPanObject.name = "pan" + i;
            hintPanObject.transform.parent = hintObject.transform;

            TurnElement elem = hints[i];
            List<Tile> changedTiles = elem.ChangedTiles;
            for (int j = 0; j < changedTiles.Count; j++)
            {
                GameObject hintTile = Instantiate(emptyTilePrefab, new Vector3(changedTiles[j].x, changedTiles[j].y), Quaternion.identity);
                hintTile.transform.SetParent(hintPanObject.transform);
                hintTile.GetComponent<SpriteRenderer>().sortingOrder = 0;

                Sprite spr = null;
                GameObject initObject = null;
                if (changedTiles[j].type == Tile.Type.Dice)
                {
                    spr = diceSprites[changedTiles[j].diceNumber - 1];
                }
                else if (changedTiles[j].type == Tile.Type.ArithDice)
                {
                    // Values 1 to 3 use indices 0 to 2; negative values use -value + 4, so -1, -2
                    // and -3 use 5, 6 and 7.
                    if (changedTiles[j].diceNumber > 0)
                    {
                        spr = arithDiceSprites[changedTiles[j].diceNumber - 1];
                    }
                    else
                    {
                        spr = arithDiceSprites[-changedTiles[j].diceNumber + 4];
                    }
                }
                else if (changedTiles[j].type == Tile.Type.None) //plane or ground
                {
                    // An emptied cell shows the floor object GameManager reports there, with any
                    // ground object at that cell drawn over it.
                    GameObject aisleObject = GameManager.instance.FindFloorInitObjectAt(changedTiles[j].x, changedTiles[j].y);
                    if (aisleObject != null)
                    {
                        SpriteRenderer aisleSprite = aisleObject.GetComponent<SpriteRenderer>();
                        spr = aisleSprite.sprite; //get sprite from aisle variation
                    }

                    initObject = GameManager.instance.FindGroundInitObjectAt(changedTiles[j].x, changedTiles[j].y);
                }

                if (spr != null)
                {
                    hintTile.GetComponent<SpriteRenderer>().sprite = spr;
                }
                hintTile.GetComponent<SpriteRenderer>().sortingLayerName = "HintObject";
                // sortingOrder was set to 0 just after creation, so this gives i * 10.
                hintTile.GetComponent<SpriteRenderer>().sortingOrder += (i * 10);

                //Add 'object' sprite if there's object on this tile
                if (initObject != null)
                {
                    SpriteRenderer initSpr = initObject.GetComponent<SpriteRenderer>();
                    GameObject groundObj = Instantiate(emptyTilePrefab, new Vector3(changedTiles[j].x, changedTiles[j].y), Quaternion.identity);
                    groundObj.transform.SetParent(hintPanObject.transform);
                    groundObj.GetComponent<SpriteRenderer>().sprite = initSpr.sprite;
                    groundObj.GetComponent<SpriteRenderer>().sortingLayerName = "HintObject";
                    groundObj.GetComponent<SpriteRenderer>().sortingOrder = (i * 10) + 1;
                }
            }
        }
        hintObject.GetComponent<HintBoard>().SetHints(hints);
        hintObject.GetComponent<HintBoard>().AnalyzeHintInfo();
        hintObject.SetActive(false);
    }

    /// <summary>
    /// Returns null when the object grid has not been built or x or y is at or beyond its size.
    /// </summary>
    public Tile GetObjectTileXY(int x, int y)
    {
        if (objectTiles == null)
        {
            return null;
        }
        if (objectTiles.GetLength(0) > x && objectTiles.GetLength(1) > y)
        {
            return objectTiles[x, y];
        }
        return null;
    }

    /// <summary>
    /// One recorded generation step: copies of the tiles it changed, plus a flag for the step that
    /// placed a goal die.
    /// </summary>
    public class TurnElement
    {
        public List<Tile> ChangedTiles;

        public bool GoalTile = false;

        public TurnElement()
        {
            ChangedTiles = new List<Tile>();
        }

        /// <summary>
        /// Stores a copy, so later edits to the board tile do not change the hint. With splited
        /// set, a plain die is stored one lower; other types are stored as they are.
        /// </summary>
        public void AddTile(Tile tile, bool splited = false)
        {
            Tile newTile = new Tile(tile);

            if (newTile.type == Tile.Type.Dice)
            { //주사위를 쪼갤 때는 입력받는 타일의 수에서 -1.
                if (splited)
                {
                    newTile.diceNumber--;
                }
            }
            ChangedTiles.Add(newTile);
        }

        /// <summary>
        /// Like AddTile but with an explicit value, still lowered by one for a split plain die: num
        /// 4 with splited true stores 3.
        /// </summary>
        public void AddTileWithNumber(Tile tile, int num, bool splited = false)
        {
            Tile newTile = new Tile(tile);
            newTile.diceNumber = num;

            if (newTile.type == Tile.Type.Dice)
            { //주사위를 쪼갤 때는 입력받는 타일의 수에서 -1.
                if (splited)
                {
                    newTile.diceNumber--;
                }
            }
            ChangedTiles.Add(newTile);
        }

        public bool IsGoalTile()
        {
            return GoalTile;
        }
    }

    /// <summary>
    /// One grid cell of either layer, holding its kind, position, die value and, for portals, the
    /// linked end and tint.
    /// </summary>
    public class Tile
    {
        public Type type;
        public int x, y;

        public int diceNumber;

        public Tile otherSide; //Usage : Portal

        public Vector4 additionalColor = Vector4.one;

        public Tile()
        {
            type = Type.None;
            x = 0;
            y = 0;
        }

        /// <summary>
        /// The copy takes type, position and die value only; otherSide stays null and the tint
        /// stays at its default.
        /// </summary>
        public Tile(Tile t)
        {
            CopyAttribute(t);
        }

        public void CopyAttribute(Tile t)
        {
            type = t.type;
            x = t.x;
            y = t.y;
            diceNumber = t.diceNumber;
        }

        public void SetPosition(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public void SetDiceNumber(int number)
        {
            diceNumber = number;
        }

        public void SetAdditionalColor(Vector4 color)
        {
            additionalColor = color;
        }

        public Vector4 GetAdditionalColor()
        {
            return additionalColor;
        }

        public void PopLastDiceNumber()
        {
        }

        public enum Type
        {
            None,
            Dice,
            Portal, //Warp
            AisleVert,
            AisleHorz,
            ArithDice, //arithmetic dice
        }
    }
}
