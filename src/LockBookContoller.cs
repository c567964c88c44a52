/*
 * A sliding puzzle with seven numbered pieces on eight slots, one slot always empty. Start records
 * each slot's position from zeroPos and the pieces' starting places, and builds the slot adjacency
 * table. A click moves a piece only when the empty slot is adjacent to it: the bookkeeping changes
 * at once, Update animates the move, and the solved test runs when the piece arrives. Solving
 * swaps lockBook for openBook, marks LockBook solved and adds timing to gametimelist[8], which
 * Back and Reset also update.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;


public class LockBookContoller : MonoBehaviour
{
    [SerializeField]
    private GameObject LB;
    [SerializeField]
    private GameObject lockBook;
    [SerializeField]
    private GameObject openBook; //正确解锁之后打开书
    [SerializeField]
    private GameObject[] buttons = new GameObject[7]; //按钮
    [SerializeField]
    private GameObject zeroPos;

    [SerializeField]
    private float moveSpeed = 500f;

    /// <summary>
    /// Slot 0 is zeroPos, the slot that starts empty. Slots 1 to 7 are the pieces' starting places,
    /// so slotsPos[inSlot[id]] is where buttons[id-1] starts.
    /// </summary>
    private Vector3[] slotsPos = new Vector3[8]; //位置
    /// <summary>
    /// Lists the slots that border each slot. The lists are symmetric: for example, slot 1 lists 2
    /// and 4, and both of them list 1. Slot 0 borders five slots.
    /// </summary>
    private List<int>[] slotsAdj = new List<int> [8]; //相邻位置关系
    /// <summary>
    /// Read by the code as piece id to slot: piece 1 starts in slot 5 and piece 7 in slot 1. Entry
    /// 0 is never changed by a move.
    /// </summary>
    private int[] inSlot = new int[8]{0,5,6,4,3,7,2,1}; //位置0-7是第0-7个位置上放的是数字id

    private int emptyId = 0;
    private GameObject button;
    private Vector3 targetPosition;
    /// <summary>
    /// True while a piece is moving. Clicks are ignored until the move ends, so only one piece
    /// moves at a time.
    /// </summary>
    private bool startmove = false;

    // Start is called before the first frame update
    void Start()
    {
        openBook.SetActive(false);
        slotsPos[0] = zeroPos.transform.localPosition;
        slotsPos[1] = buttons[6].transform.localPosition;
        slotsPos[2] = buttons[5].transform.localPosition;
        slotsPos[3] = buttons[3].transform.localPosition;
        slotsPos[4] = buttons[2].transform.localPosition;
        slotsPos[5] = buttons[0].transform.localPosition;
        slotsPos[6] = buttons[1].transform.localPosition;
        slotsPos[7] = buttons[4].transform.localPosition;
        slotsAdj[0] = new List<int>{2,3,4,6,7};
        slotsAdj[1] = new List<int>{2,4};
        slotsAdj[2] = new List<int>{0,1,3};
        slotsAdj[3] = new List<int>{0,2};
        slotsAdj[4] = new List<int>{0,1,5};
        slotsAdj[5] = new List<int>{4,6};
        slotsAdj[6] = new List<int>{0,5,7};
        slotsAdj[7] = new List<int>{0,6};
    }

    // Update is called once per frame
    void Update()
    {

        if(startmove) {
            // MoveTowards returns the target itself on its last step, so the equality test below
            // becomes true exactly on arrival.
            button.transform.localPosition=Vector3.MoveTowards(button.transform.localPosition,targetPosition, moveSpeed * Time.deltaTime);
            if(button.transform.localPosition==targetPosition) {
                startmove=false;
                if(IsSuccess()) {
                    lockBook.SetActive(false);
                    openBook.SetActive(true);
                    GameObject.Find("MusicControler").GetComponent<MusicControl>().playSoundEffectbn(0);
                    ToolsBag.mysteryissolved["LockBook"]=true;
                     // playTime is measured from this puzzle's start, sceneTime from the start of
                     // the whole Scene2Game session; sceneTime goes into temptime.
                     TimeSpan  playTime=DateTime.Now-AchievementsLoad.allgamestart["LockBook"];
                     TimeSpan  sceneTime=DateTime.Now - AchievementsLoad.allgamestart["Scene2Game"];
                    GameTime.gametimelist[8].duration+=(float)playTime.TotalSeconds;
                    GameTime.gametimelist[8].clicks++;   
                    GameTime.gametimelist[8].gamestatus=true; 
                    GameTime.gametimelist[8].temptime+=(float)sceneTime.TotalSeconds;
                }
            }
        }
    }

    //点移动数字
    public void OnClickButton1() {
        // Each of the seven handlers plays effect 6 and tries to move its piece, 1 to 7. A click
        // during a move does nothing, not even the sound.
        if(!startmove){
           GameObject.Find("MusicControler").GetComponent<MusicControl>().playSoundEffectbn(6);
            pointMove(1);
        }
    }
    public void OnClickButton2() {
        if(!startmove){
            GameObject.Find("MusicControler").GetComponent<MusicControl>().playSoundEffectbn(6);
            pointMove(2);
        }
    }
    public void OnClickButton3() {
        if(!startmove){
             GameObject.Find("MusicControler").GetComponent<MusicControl>().playSoundEffectbn(6);
            pointMove(3);
        }
    }
    public void OnClickButton4() {
        if(!startmove){
            GameObject.Find("MusicControler").GetComponent<MusicControl>().playSoundEffectbn(6);
            pointMove(4);
        }
    }
    public void OnClickButton5() {
        if(!startmove){
           GameObject.Find("MusicControler").GetComponent<MusicControl>().playSoundEffectbn(6);
            pointMove(5);
        }
    }
    public void OnClickButton6() {
        if(!startmove){
             GameObject.Find("MusicControler").GetComponent<MusicControl>().playSoundEffectbn(6);
            pointMove(6);
        }
    }
    public void OnClickButton7() {
        if(!startmove){
             GameObject.Find("MusicControler").GetComponent<MusicControl>().playSoundEffectbn(6);
            pointMove(7);
        }
    }
    

    //重置
    public void OnClickReset() {
        // Stops any running move first, then restores the pieces, inSlot and emptyId to the Start
        // layout. A reset counts as a click.
        startmove=false;
        emptyId = 0;
        inSlot = new int[8]{0,5,6,4,3,7,2,1};
        buttons[6].transform.localPosition=slotsPos[1];
        buttons[5].transform.localPosition=slotsPos[2];
        buttons[3].transform.localPosition=slotsPos[3];
        buttons[2].transform.localPosition=slotsPos[4];
        buttons[0].transform.localPosition=slotsPos[5];
        buttons[1].transform.localPosition=slotsPos[6];
        buttons[4].transform.localPosition=slotsPos[7];
       GameTime.gametimelist[8].clicks++;
    }
    //返回按钮
    public void OnClickBack() {
        // Elapsed time is added only while the puzzle is unsolved, because solving adds it once in
        // Update.
        if(GameTime.gametimelist[8].gamestatus==false) {
            TimeSpan  playTime=DateTime.Now-AchievementsLoad.allgamestart["LockBook"];
            GameTime.gametimelist[8].duration+=(float)playTime.TotalSeconds;
            GameTime.gametimelist[8].clicks++;
        }        
        LB.SetActive(false);
    }
    //再次打开自己
     public void OnClickOpenSelf() {
        LB.SetActive(true);
    }
    //按钮移动相关的逻辑判断
    private void pointMove(int id) {
        // Piece id maps to buttons[id-1]. Example from the start: piece 6 is in slot 7, whose
        // neighbours are 0 and 6. Slot 0 is empty, so the piece heads to zeroPos, inSlot[6]
        // becomes 0 and slot 7 becomes empty. A piece with no empty neighbour stays put.
        button=buttons[id-1];
        int pos=inSlot[id];//获取要交换的数字所在的位置

        for(int i=0; i<slotsAdj[pos].Count; i++) { //循环判断交换位置的上下左右存不存在空位置
            if(slotsAdj[pos][i]==emptyId) {
                targetPosition= slotsPos[emptyId];//要交换的位置，就是空位置
                startmove=true;
                inSlot[id] = emptyId; //交换数字id在inslot中的位置
                emptyId=pos;//更新空位置
                break;
            }
        }
    }
    private bool IsSuccess() {
        // Solved when piece i is in slot i for each i from 1 to 7, which leaves slot 0 empty.
        for(int i = 1; i < inSlot.Length; i++) {
            if(inSlot[i] != i) {
                return false;
            }
        }
        return true;
    }
}
