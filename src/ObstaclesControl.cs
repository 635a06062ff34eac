/*
 * Builds the level as a stack of block instances drawn from pools. Awake loads every prefab under
 * Resources/Prefabs/BlocksPref/Light, Middle and Hard, then keeps one inactive instance of each
 * under poolObj. blocksActive holds the blocks in play, in placement order. AddBlockOnScene first
 * culls far blocks; if fewer than three remain active, it places a random unused block whose tier
 * depends on the score. Start clears everything for a new run. Revive removes blocks below the
 * player and moves the camera to the lowest remaining one. lineObstaclesCollide is kept
 * yLineCollideShift above the camera.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JumpUp
{
    public class ObstaclesControl : MonoBehaviour
    {
        private enum BlockMode {Light, Middle, Hard }
        BlockMode currentBlockMode;

        GameManager gameManager;
        List<Transform> blocksLight = new List<Transform>();
        List<Transform> blocksMiddle = new List<Transform>();
        List<Transform> blocksHard = new List<Transform>();
        List<Transform> blocksActive = new List<Transform>();

        float blockHeight;
        float blockPosZ;

        float yLineCollideShift;

        float lastBlockY;

        public GameObject poolObj;
        public Transform lineObstaclesCollide;
        public Transform blockHeightPrefab;

        void Awake()
        {
            // Awake runs even while this component is disabled, so a disabled spawner hides its
            // pool.
            if (!GetComponent<ObstaclesControl>().enabled)
            {
                poolObj.SetActive(false);
            }
            gameManager = GameManager.Instance;

            // Every placement step uses this one collider height, so blocks stack without gaps
            // only if they share it.
            blockHeight = blockHeightPrefab.GetComponent<BoxCollider2D>().size.y;
            blockPosZ = gameManager.MainCamera.position.z + 10;
            // The line's offset from the player is measured once here and reused relative to the
            // camera in Start and Revive.
            yLineCollideShift = lineObstaclesCollide.position.y - gameManager.Player.transform.position.y;

            PrefabsAddInList("Light", blocksLight);
            PrefabsAddInList("Middle", blocksMiddle);
            PrefabsAddInList("Hard", blocksHard);

            blocksLight = InitBlock(blocksLight);
            blocksMiddle = InitBlock(blocksMiddle);
            blocksHard = InitBlock(blocksHard);
        }
        

        public void Start()
        {

            lineObstaclesCollide.position = new Vector3(0, gameManager.MainCamera.position.y + yLineCollideShift, lineObstaclesCollide.position.z);
            // Removing at i and stepping i back empties the list front to back, deactivating every
            // block.
            for (int i = 0; i < blocksActive.Count; i++)
            {
                var curBlock = blocksActive[i];
                blocksActive.RemoveAt(i);
                i--;
                curBlock.gameObject.SetActive(false);

            }

            DisableAllElement(blocksLight);
            DisableAllElement(blocksMiddle);
            DisableAllElement(blocksHard);

            // With blocksActive empty, the first block goes 6 units above the camera.
            AddBlockOnScene();
        }

        public void Revive()
        {
            for (int i = 0; i < blocksActive.Count; i++)
            {
                // Drops blocks whose bottom edge (centre minus half the height) is below the
                // player. With height 10, a block at y 20 has its bottom at 15, so a player at 16
                // removes it.
                if (blocksActive[i].position.y - blockHeight / 2 < gameManager.Player.position.y)
                {
                    var curBlock = blocksActive[i];
                    blocksActive.RemoveAt(i);
                    i--;
                    curBlock.gameObject.SetActive(false);
                }
               
            }
            // If no blocks are left, one is placed above the camera first, so the camera goes to it.
            if (blocksActive.Count == 0)
            {
                // An empty list gets a fresh block 6 above the camera, so the camera always has a
                // block to move to.
                AddBlockOnScene();
            }
            float minYBlock = float.MaxValue;
            for (int i = 0; i < blocksActive.Count; i++)
            {
                if (blocksActive[i].position.y < minYBlock)
                {
                    minYBlock = blocksActive[i].position.y;
                }
            }

            // The camera is placed at the lowest block's bottom edge, and the line follows at its
            // fixed shift.
            gameManager.MainCamera.position = new Vector3(0, minYBlock - blockHeight / 2, gameManager.MainCamera.position.z);
            lineObstaclesCollide.position = new Vector3(0, gameManager.MainCamera.position.y + yLineCollideShift, lineObstaclesCollide.position.z);
        }

        void DisableAllElement(List<Transform> blockList) 
        {
            for (int i = 0; i < blockList.Count; i++)
            {
                blockList[i].gameObject.SetActive(false);
            }
        }

        //NOTE: Your may be less Elements(blocks) in blockList when instantiate
        void PrefabsAddInList(string modeLevel, List<Transform> blockList)
        {
            var dir = "Prefabs/BlocksPref/" + modeLevel;
            GameObject[] result = Resources.LoadAll<GameObject>(dir);
            foreach (var item in result)
            {
                blockList.Add(item.transform);
            }
        }

        List<Transform> InitBlock(List<Transform> blockList)
        {
            for (int i = 0; i < blockList.Count; i++)
            {
                string name = blockList[i].name;
                // Each instance replaces its prefab in the same list. The clone takes the prefab's
                // name so that the "BlockLight"+index names built in AddBlockOnScene can find it.
                blockList[i] = Instantiate(blockList[i], new Vector3(0, 0, blockPosZ), Quaternion.identity);
                blockList[i].name = name;
                blockList[i].parent = poolObj.transform;
                blockList[i].gameObject.SetActive(false);

            }

            return blockList;
        }

        public void AddBlockOnScene()
        {
            LastBlockY();

            CheckBlockList();

            string strBlock = string.Empty;
            int index = 0;
            // With three or more active blocks nothing is placed.
            if (!CheckPoolCount())
            {
                // Score below 7 uses Light, 7 to 70 Middle, 71 and up Hard. Random.Range with ints
                // excludes its maximum, so four Light blocks give an index from 1 to 4.
                if (gameManager.Score < 7)
                {
                    index = Random.Range(1, blocksLight.Count + 1);
                    strBlock = "BlockLight" + index;
                    currentBlockMode = BlockMode.Light;
                }
                else if (gameManager.Score >= 7 && gameManager.Score <= 70)
                {
                    index = Random.Range(1, blocksMiddle.Count + 1);
                    strBlock = "BlockMiddle" + index;
                    currentBlockMode = BlockMode.Middle;
                }
                else if (gameManager.Score >= 71)
                {
                    index = Random.Range(1, blocksHard.Count + 1);
                    strBlock = "BlockHard" + index;
                    currentBlockMode = BlockMode.Hard;
                }
                // If the drawn name is already active, the method calls itself and draws again,
                // also rerunning LastBlockY and CheckBlockList.
                if (!isExist(strBlock))
                {
                    ObjNeedAdd(currentBlockMode, strBlock);
                }
                else
                {
                    AddBlockOnScene();
                }
            }
            
        }
        void LastBlockY() 
        {
            if (blocksActive.Count == 0) 
            {
                lastBlockY = gameManager.MainCamera.position.y + 6f;
            }
            else if (blocksActive.Count != 0)
            {
                // At score 0 the base is always 6 above the camera, even if blocks exist.
                // Otherwise it is one block height above the most recently placed block, for
                // example 20 + 10 = 30.
                if (gameManager.Score == 0)
                {
                    lastBlockY = gameManager.MainCamera.position.y + 6f;
                }
                else
                {
                    lastBlockY = blocksActive[blocksActive.Count - 1].position.y + blockHeight;
                }
            }
        }

        void ObjNeedAdd(BlockMode blockMode, string strBlock)
        {
            List<Transform> blocksList = null;
            if (blockMode == BlockMode.Light)
            {
                blocksList = blocksLight;
            }
            else if (blockMode == BlockMode.Middle)
            {
                blocksList = blocksMiddle;
            }
            else if (blockMode == BlockMode.Hard)
            {
                blocksList = blocksHard;
            }
            // Finds the pool instance by name, moves it to lastBlockY at the pool depth, activates
            // it and appends it to blocksActive.
            Transform setProp = null;
            for (int i = 0; i < blocksList.Count; i++)
            {
                if (blocksList[i].name == strBlock)
                {
                    setProp = blocksList[i];
                    setProp.position = new Vector3(0, lastBlockY, blockPosZ);
                    setProp.gameObject.SetActive(true);
                    break;
                }
            }
            blocksActive.Add(setProp);
        }

        bool isExist(string strBlock)
        {
            for (int i = 0; i < blocksActive.Count; i++)
            {
                if (blocksActive[i].name == strBlock)
                {
                    return true;
                }
            }
            return false;
        }

        void CheckBlockList()
        {
            // Removes at most one block per call. It removes a block the player is more than one
            // height above, or one more than 2.6 heights above the player. With height 10 and the
            // player at y 50, a block at 38 goes (50 > 48) and so does one at 77 (76 < 77).
            for (int i = 0; i < blocksActive.Count; i++)
            {
                if (gameManager.Player.position.y > blocksActive[i].position.y + blockHeight)
                {
                    var curBlock = blocksActive[i];
                    blocksActive.RemoveAt(i);
                    curBlock.gameObject.SetActive(false);
                    break;
                }

                if (gameManager.Player.position.y + blockHeight * 2.6f < blocksActive[i].position.y)
                {
                    var curBlock = blocksActive[i];
                    blocksActive.RemoveAt(i);
                    curBlock.gameObject.SetActive(false);
                    break;
                }
            }
        }

        /// <summary>
        /// Counts only blocks active in the hierarchy. Three or more means no new block is needed.
        /// </summary>
        bool CheckPoolCount()
        {
            int countAct = 0;
            for (int i = 0; i < blocksActive.Count; i++)
            {

                if (blocksActive[i].gameObject.activeInHierarchy)
                {
                    ++countAct;
                }
            }
            if (countAct >= 3) 
            {
                return true;
            }
            return false;
        }

        public void LineObstaclesMove()
        {
            // Adds the shift to the line's current y, not to the camera's, so each call raises it
            // by yLineCollideShift; a shift of 4 moves a line at 10 to 14.
            float lineMoveY = lineObstaclesCollide.position.y + yLineCollideShift;
            lineObstaclesCollide.position = new Vector3(0, lineMoveY, lineObstaclesCollide.position.z);
        }

    }
}
