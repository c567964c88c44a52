/*
 * A 5 by 5 tile puzzle in which a chosen 2 by 2 block turns one step clockwise per click. Start
 * lays out the 25 tiles, and pos2GameObject maps each cell centre to the tile on it.
 * OnClickChooseArea puts the cs marker on the grid corner under the mouse. OnClickCS takes the
 * four tiles around that corner and starts the turn, and Update animates it and rewrites the map
 * once all four arrive. Update also checks every frame whether the inner 3 by 3 cells hold key1 to
 * key9 in order, and on success records achievement and timing data and hides the puzzle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class LockGame1 : MonoBehaviour
{
    /// <summary>
    /// Five cells span -500 to 500, so the cell centres on each axis are -400, -200, 0, 200 and
    /// 400.
    /// </summary>
    float width=200;
    private Vector3[,] Positions;
    /// <summary>
    /// The 16 inner grid corners, from -300 to 300 in steps of 200. Each is the centre of a 2 by 2
    /// block.
    /// </summary>
    private Vector3[,] AreaPos;
    public GameObject[] an;
    public GameObject cs;
    /// <summary>
    /// Keys are exact cell-centre positions with z 0. Every lookup must hit one of the 25 keys, or
    /// the dictionary indexer throws.
    /// </summary>
    private Dictionary< Vector3, GameObject> pos2GameObject;
    public GameObject[] csan;
    private bool beginmove=false;
    private Vector3[] targetpos;
    public  GameObject GameFinished;
    /// <summary>
    /// Time of the last accepted turn. OnClickCS ignores clicks within 0.5 s of it, while a turn
    /// (200 units at 1000 units per second) takes about 0.2 s.
    /// </summary>
    public float lasttime;
    private void Awake(){
        // Sized 26, but only indices 0 to 24 are filled, from AN (1) to AN (25).
        an=new GameObject[26];
        for(int i=0;i<25;i++)
        {
            an[i]=GameObject.Find("AN ("+(i+1)+")");
        }

    }
    // Start is called before the first frame update
    void Start()
    {
        lasttime=Time.time;
        //原始化使用参数
        targetpos=new Vector3[4];
        csan=new GameObject[4];
        pos2GameObject=new Dictionary<Vector3, GameObject>();
        Positions=new Vector3[5, 5];
        //棋盘布局
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                Positions[i,j] = new Vector3(-500 + width/2 + i * width, -500 +width/2 + j * width);
            }
        }
        //错切区域布局
        AreaPos=new Vector3[4, 4];
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                AreaPos[i,j] = new Vector3(-500 + width + i * width, -500 +width+ j * width);
            }
        }

        for(int i=0;i<25;i++)
        {
            an[i]=GameObject.Find("AN ("+(i+1)+")");
        }

        // Tiles 0 to 4 go on the diagonal Positions[i,i].
        for (int i = 0; i < 5; i++)
        {
            an[i].transform.localPosition=Positions[i,i];
        }
        // Tiles 5 to 8 fill the other diagonal and skip i = 2, whose centre cell already holds
        // tile 2. This puts tile 5 at [0,4], 6 at [1,3], 7 at [3,1] and 8 at [4,0].
        for (int count = 5,i=0; count<9&&i<5; i++,count++)
        {
            if(i==2) i++;
            an[count].transform.localPosition=Positions[i,5-i-1];
        }
        // Tiles 9 to 24 fill the remaining 16 cells, with column c outer and row j inner, skipping
        // both diagonals.
        for (int c = 0,count = 9; c < 5&&count<25; c++)
        {
            for (int j = 0; j < 5&&count<25; j++)
            {
                if(c!=j&&c!=(5-j-1))
                {
                    an[count].transform.localPosition=Positions[c,j];
                    count++;
                }
            }
        }

        for (int i = 0; i < 25; i++)
        {
           pos2GameObject[an[i].transform.localPosition]=an[i];
        }

    }
    // Update is called once per frame
    void Update()
    {
        if(beginmove)
        {
            // Each tile moves to the next corner clockwise: top-left to top-right, top-right to
            // bottom-right, bottom-right to bottom-left, and bottom-left to top-left.
            csan[0].transform.localPosition=Vector3.MoveTowards(csan[0].transform.localPosition,targetpos[1], Time.deltaTime * 1000);
            csan[1].transform.localPosition=Vector3.MoveTowards(csan[1].transform.localPosition,targetpos[2], Time.deltaTime * 1000);
            csan[2].transform.localPosition=Vector3.MoveTowards(csan[2].transform.localPosition,targetpos[3], Time.deltaTime * 1000);
            csan[3].transform.localPosition=Vector3.MoveTowards(csan[3].transform.localPosition,targetpos[0], Time.deltaTime * 1000);
        }
        if(beginmove&&csan[0].transform.localPosition==targetpos[1]
        &&csan[1].transform.localPosition==targetpos[2]
        &&csan[2].transform.localPosition==targetpos[3]
        &&csan[3].transform.localPosition==targetpos[0])
        {
            // The four tiles trade the same four keys, so rewriting the map after they all arrive
            // leaves no stale entries.
            beginmove=false;
            pos2GameObject[csan[0].transform.localPosition]=csan[0];
            pos2GameObject[csan[1].transform.localPosition]=csan[1];
            pos2GameObject[csan[2].transform.localPosition]=csan[2];
            pos2GameObject[csan[3].transform.localPosition]=csan[3];
        }
        // Positions[i,j] has i as x, so key1 to key3 must run upward in the column at x -200, key4
        // to key6 in the centre column, and key7 to key9 in the column at x 200.
        if(pos2GameObject[Positions[1,1]].tag=="key1"
        && pos2GameObject[Positions[1,2]].tag=="key2"
        && pos2GameObject[Positions[1,3]].tag=="key3"
        && pos2GameObject[Positions[2,1]].tag=="key4"
        && pos2GameObject[Positions[2,2]].tag=="key5"
        && pos2GameObject[Positions[2,3]].tag=="key6"
        && pos2GameObject[Positions[3,1]].tag=="key7"
        && pos2GameObject[Positions[3,2]].tag=="key8"
        && pos2GameObject[Positions[3,3]].tag=="key9")
        {
            ToolsBag.mysteryissolved["LockTresure"] = true;

            MenuControl.info.SetActive(true);
            MenuControl.info.transform.Find("infotext").gameObject.GetComponent<Text>().text="恭喜您达成宝藏挖掘者成就！";
            Invoke("SetAlpha",1.5f);
            AchievementsLoad.myachievements["wajue"]="true"; 
                    TimeSpan  playTime=DateTime.Now-AchievementsLoad.allgamestart["LockTresure"];
                     TimeSpan  sceneTime=DateTime.Now - AchievementsLoad.allgamestart["Scene1Game"];
            GameTime.gametimelist[2].duration+=(float)playTime.TotalSeconds;
            GameTime.gametimelist[2].clicks++;   
            GameTime.gametimelist[2].gamestatus=true; 
            GameTime.gametimelist[2].temptime+=(float)sceneTime.TotalSeconds;
            if(SLControl.chapternum>=1) {
            SLControl.SaveFile();
            AchievementsLoad.SaveAchi();
            }
            cs.SetActive(false);

            // Deactivating this object stops Update, so the success block does not repeat on the
            // frames that follow.
            this.gameObject.SetActive(false);
        }

    }
    void SetAlpha()
    {
        MenuControl.info.SetActive(false);
    }
    public void OnClickChooseArea()
    {
        Vector2Int index=GetPosIndexArea();
        cs.SetActive(true);
        cs.transform.localPosition=AreaPos[index.x,index.y];
    }
    //获取鼠标落点
    Vector2Int GetPosIndexArea()
    {
        // The first (i,j) in scan order whose corner plus half a cell is at or above the mouse on
        // both axes wins. Example: a mouse at (-50, 150) fails i = 0 (limit -200), passes i = 1
        // (limit 0), then passes j = 2 (limit 200). That gives (1,2), the corner at (-100, 100).
        Vector2Int ans=new Vector2Int(0,0);

        //位置转换
        float mousex=Input.mousePosition.x - Screen.width / 2f;
        float mousey=Input.mousePosition.y - Screen.height / 2f;
        mousex/=checkscreen.ratios;
        mousey/=checkscreen.ratios;
        //先判断所有正常位置
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                if(mousex<=AreaPos[i,j].x+width/2 && mousey<=AreaPos[i,j].y+width/2)
                {
                    return new Vector2Int(i,j);
                }
            }
        }

        //再判断x=3,j>=3的位置
        if(mousex>AreaPos[3,3].x+width/2&& mousex<=AreaPos[3,3].x+width)
        {
            for (int j = 0; j < 4; j++)
            {
                if(mousey<= AreaPos[3,j].y+width/2)
                {
                    return new Vector2Int(3,j);
                }
            }
        }
             //再判断y=3,i>=3的位置
        if(mousey>AreaPos[3,3].y+width/2&&mousey<=AreaPos[3,3].y+width)
        {
            for (int i = 0; i < 4; i++)
            {
                if(mousex<= AreaPos[i,3].x+width/2)
                {
                    return new Vector2Int(i,3);
                }
            }
        }

        //最后判断 x>=3,y>=3
         if(mousey>AreaPos[3,3].y+width/2&& mousex>AreaPos[3,3].x+width/2)
        {
           return new Vector2Int(3,3);
        }

        return ans;
    }

    //启动错切
    public void OnClickCS()
    {
        //先核对cs的位置 找到应该错切的值
        //确保位置
        GameObject.Find("MusicControler").GetComponent<MusicControl>().playSoundEffectbn(6);
        // Effect 6 plays even when the 0.5 s cooldown rejects the click. cs must be on an AreaPos
        // corner so that all four cells around it are keys. csan[0] to csan[3] are the top-left,
        // top-right, bottom-right and bottom-left tiles.
        if(Time.time-lasttime>.5f)
        {
           csan[0]=pos2GameObject[new Vector3(cs.transform.localPosition.x-width/2,cs.transform.localPosition.y+width/2,0)];
            csan[1]=pos2GameObject[new Vector3(cs.transform.localPosition.x+width/2,cs.transform.localPosition.y+width/2,0)];
            csan[2]=pos2GameObject[new Vector3(cs.transform.localPosition.x+width/2,cs.transform.localPosition.y-width/2,0)];
            csan[3]=pos2GameObject[new Vector3(cs.transform.localPosition.x-width/2,cs.transform.localPosition.y-width/2,0)];

            // Targets are taken before anything moves, so each tile's destination is another
            // tile's old position.
            targetpos[0]=csan[0].transform.localPosition;
            targetpos[1]=csan[1].transform.localPosition;
            targetpos[2]=csan[2].transform.localPosition;
            targetpos[3]=csan[3].transform.localPosition;

            beginmove=true;
            lasttime=Time.time;
        }
    }

  

    //返回按钮
    public void OnClickReturnBack() {
        // Elapsed time is added only while the puzzle is unsolved, because solving records it in
        // Update.
        if(GameTime.gametimelist[2].gamestatus==false) {
            TimeSpan  playTime=DateTime.Now-AchievementsLoad.allgamestart["LockTresure"];
            GameTime.gametimelist[2].duration+=(float)playTime.TotalSeconds;
            GameTime.gametimelist[2].clicks++;
        }
        this.gameObject.SetActive(false);
    }
}
