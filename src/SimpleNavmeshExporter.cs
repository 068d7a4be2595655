/*
 * Divides the top face of this object's collider bounds into a grid of cells on the XZ plane. For
 * each cell it raycasts down from the corners against the Detector layer to read Flag types and
 * decide walkability. The grid is drawn as gizmos, and the on-screen export button writes it to a
 * binary file. Start fills the bounds fields, InitMapInfo sizes the array, and
 * CacluateWalkableArea fills every cell, so drawing and export depend on Start having run. Cells
 * are stored as gridGroup[x, z].
 */
using UnityEngine;
using System.IO;

public class SimpleNavmeshExporter :MonoBehaviour{

    [Range(0,10)]
    public int expendX=0;
    [Range(0, 10)]
    public int expendY = 0;
    private Vector3 center = Vector3.zero;
    private Vector3 size = Vector3.zero;
    /// <summary>
    /// Cell edge in world units. The cell counts round down, so an extent of 10.3 with 0.5 gives 20
    /// cells and leaves a strip with no cell at the max edge.
    /// </summary>
    public float gridsize = 0.5f;
    /// <summary>
    /// Added to the top of the bounds to give gridHeight, the plane where rays start and gizmos are
    /// drawn.
    /// </summary>
    public float height = 0.5f;

    private Vector3 min = Vector3.zero;
    private Vector3 max = Vector3.zero;


    private Vector3 localmin = Vector3.zero;
    private Vector3 localmax = Vector3.zero;

    private Collider target;

    /// <summary>
    /// Indexed by each cell's flag, the GridType as an int, so it covers values 0 to 5.
    /// </summary>
    private Color[] colorGroups = new Color[] { Color.blue, Color.yellow, Color.red, Color.green, Color.black,Color.gray };

    public Transform[] cube;
    public float borderOffect = 0.1f;

    /// <summary>
    /// Maximum ray length for both the height ray and the corner rays.
    /// </summary>
    public int raycastHeight = 10;

    //是否全都是可行走
    public bool IsAllWalkable = false;
    //高度做射线检测
    public bool IsRaycastHeight = false;

    private GridCell[,] gridGroup;
    int xnum;
    int znum;
    float gridHeight;

    void Start () {
        target = transform.GetComponent<Collider>();
        Bounds bounds = target.bounds;

        parentMatri = transform.localToWorldMatrix;
        center = bounds.center;
        size= bounds.max-bounds.min;
        max = center + size / 2;
        min = center - size / 2;
        // min.y is raised to the top of the bounds, so min and max share y and the grid lies on
        // the collider's upper face.
        min.y = max.y;



        InitMapInfo();
        CacluateWalkableArea();
    }

    /// <summary>
    /// Casts one ray down from the top centre on the RayHeight layer. It returns the hit height, or
    /// min.y when nothing is hit within raycastHeight, and each hit also spawns a cube primitive
    /// there.
    /// </summary>
    public float RaycastHeight()
    {  
        //地图最低高度
        float height = min.y ;
        //射线检测出来的高度
        RaycastHit hit;
        Ray ray = new Ray(new Vector3(center.x, max.y, center.z), Vector3.down);
        if (Physics.Raycast(ray, out hit, raycastHeight, LayerMask.GetMask("RayHeight")))
        {          
            height = hit.point.y;

            GameObject g=  GameObject.CreatePrimitive(PrimitiveType.Cube);
            g.transform.position = new Vector3(center.x, height, center.z);
        }

        return height;
    }

    /// <summary>
    /// 计算网格数量
    /// </summary>
    void InitMapInfo()
    {
        gridHeight = min.y+height;
        // For example, an X extent of 10 with gridsize 0.5 gives 20 columns.
        xnum = Mathf.FloorToInt((max.x - min.x) / gridsize);
        znum = Mathf.FloorToInt((max.z - min.z) / gridsize);
        gridGroup = new GridCell[xnum, znum];
    }

    private void OnDrawGizmos()
    {
        DrawGrid();
        DrawAllArea();
    }
    void DrawGrid()
    {
        Gizmos.color = Color.green;
        // xnum + 1 lines enclose xnum columns, and each line spans the full bounds depth to max.z.
        for (int i = 0; i <= xnum; i++)
        {
            Vector3 v1 = new Vector3(min.x + gridsize * i, gridHeight, min.z);
            Vector3 v2 = new Vector3(min.x + gridsize * i, gridHeight, max.z);
            Gizmos.DrawLine(v1, v2);
        }

        for (int i = 0; i <= znum; i++)
        {
            Vector3 v1 = new Vector3(min.x, gridHeight, min.z + gridsize * i);
            Vector3 v2 = new Vector3(max.x, gridHeight, min.z + gridsize * i);
            Gizmos.DrawLine(v1, v2);
        }
    }

    void DrawAllArea()
    {
        //可行走区域标签显示
        for (int i = 0; i < xnum; i++)
        {
            for (int j = 0; j < znum; j++)
            {
                GridCell g = gridGroup[i, j];
                if (g != null)
                {
                    // The cell's flag picks the colour, so each GridType is drawn in its own
                    // colour.
                    Gizmos.color = colorGroups[g.flag];
                    DrawFlag(g.pos);               
                }
            }
        }       

    }


    /// <summary>
    /// Draws an X across the cell by joining opposite corners.
    /// </summary>
    void DrawFlag(Vector3 localcenter)
    {
        float h = gridsize/2;
        Vector3 p1 = localcenter + new Vector3(-h, 0, -h);
        Vector3 p2 = localcenter + new Vector3(h, 0, -h);
        Vector3 p3 = localcenter + new Vector3(h, 0, h);
        Vector3 p4 = localcenter + new Vector3(-h, 0, h);

        Gizmos.DrawLine(p1, p3);
        Gizmos.DrawLine(p2, p4);
    }

    /// <summary>
    /// 计算可行走区域
    /// </summary>
    /// <returns></returns>
    void CacluateWalkableArea()
    {
        // The outer loop runs over z and the inner over x, storing into [x, z]. SaveTo walks the
        // cells in the same order.
        for (int i= 0; i<znum; i++)
        {
            for (int j = 0; j < xnum; j++)
            {
                GridCell g = new GridCell();
                gridGroup[j, i] = g;

                // Cell centre is min + gridsize * (index + 0.5). With gridsize 0.5 and j = 2, x is
                // min.x + 1.25.
                Vector3 nodePos = new Vector3(min.x + gridsize / 2*(2*j+1), gridHeight, min.z + gridsize / 2 * (2 * i + 1));

                g.pos = nodePos;

                Result r = IsRaycast(nodePos);

                // In normal mode, a cell is walkable only if a corner ray hit a road Flag. In
                // all-walkable mode, it is walkable when nothing was hit or the flag is trap,
                // trigger or cliff.
                if (IsAllWalkable==false)
                {
                    if (r.isresult == true && r.flag == GridType.road)
                    {
                        g.iswalkable = true;
                    }
                }
                else
                {
                    if (r.isresult == false)
                    {
                        g.iswalkable = true;
                    }
                    if (r.flag == GridType.trap || r.flag == GridType.trigger || r.flag == GridType.cliff)
                    {
                        g.iswalkable = true;
                    }
                }


                // The flag is stored even for unwalkable cells. When nothing was hit, IsRaycast
                // has already set it to cliff or road depending on the mode.
                g.flag = (int)r.flag;
            }
        }
    }

    /// <summary>
    /// 射线检测四个角
    /// </summary>
    /// <param name="start"></param>
    /// <returns></returns>
    Result IsRaycast(Vector3 start)
    {
        // Each corner ray starts this far from the centre on both axes, inside the cell by
        // borderOffect, e.g. 0.5 / 2 - 0.1 = 0.15.
        float h = gridsize / 2 - borderOffect;

        Vector3 p1 = start + new Vector3(-h, 0, h);
        Vector3 p2 = start + new Vector3(h, 0, h);
        Vector3 p3 = start + new Vector3(h, 0, -h);
        Vector3 p4 = start + new Vector3(-h, 0, -h);
        Result resul = new Result();

        Ray ray1 = new Ray(p1, Vector3.down);
        Ray ray2 = new Ray(p2, Vector3.down);
        Ray ray3 = new Ray(p3, Vector3.down);
        Ray ray4 = new Ray(p4, Vector3.down);

        // Corners are tried in order and only the first ray that hits anything on Detector counts.
        // If that collider has no Flag, the later corners are skipped and the cell counts as no
        // hit.
        if (Physics.Raycast(ray1, out hit, raycastHeight, LayerMask.GetMask("Detector")))
        {
            Flag f = hit.transform.GetComponent<Flag>();
            if (f != null)
            {
                resul.isresult = true;
                resul.flag = f.type;
            }
        }
        else if (Physics.Raycast(ray2, out hit, raycastHeight, LayerMask.GetMask("Detector")))
        {
            Flag f = hit.transform.GetComponent<Flag>();
            if (f != null)
            {
                resul.isresult = true;
                resul.flag = f.type;
            }
        }
       else if (Physics.Raycast(ray3, out hit, raycastHeight, LayerMask.GetMask("Detector")))
        {
            Flag f = hit.transform.GetComponent<Flag>();
            if (f != null)
            {
                resul.isresult = true;
                resul.flag = f.type;
            }
        }
       else if (Physics.Raycast(ray4, out hit, raycastHeight, LayerMask.GetMask("Detector")))
        {
            Flag f = hit.transform.GetComponent<Flag>();
            if (f != null)
            {
                resul.isresult = true;
                resul.flag = f.type;
            }
        }

        if (resul.isresult == false)
        {
            if (IsAllWalkable == false)
            {
                resul.flag = GridType.cliff;
            }
            else
            {
                resul.flag = GridType.road;
            }  
        }
       
        return resul;
    }


    /// <summary>
    /// Filled by each corner raycast in IsRaycast.
    /// </summary>
    RaycastHit hit;

    Matrix4x4 parentMatri;
    //提交
    private void OnGUI()
    {
        GUI.skin.button.fontSize = 40;
        // The grid is written beside the project's assets, named after this object.
        if (GUILayout.Button("export", GUILayout.Width(200),GUILayout.Height(100)))
            SaveTo(Application.dataPath + "/" + name + ".bytes");
    }

    void SaveTo(string filepath)
    {
        // FileMode.Create replaces any existing file at this path.
        FileStream fs = new FileStream(filepath, FileMode.Create);

        BinaryWriter bw = new BinaryWriter(fs);

        // Layout: floats min.x, min.y, min.z, gridsize and base height, then ints xnum and znum,
        // then for each cell, z-major, an int walkable value (1/0) followed by the int flag.
        // BinaryWriter writes little-endian, so each cell takes 8 bytes.
        bw.Write(min.x);
        bw.Write(min.y);
        bw.Write(min.z);
        bw.Write(gridsize);
        
        // Without IsRaycastHeight, min.y is written again as the base height. With it,
        // RaycastHeight runs at export time and may spawn a cube.
        if (!IsRaycastHeight)
        {
            bw.Write(min.y);
        }
        else
        {
            bw.Write(RaycastHeight());
        }
       
        bw.Write(xnum);
        bw.Write(znum);
  
        for (int i = 0; i < znum; i++)
        {
            for (int j = 0; j < xnum; j++)
            {
                GridCell g = gridGroup[j, i];
                if(g.iswalkable)
                {
                    bw.Write(1);
                }
                else
                {
                    bw.Write(0);
                }
                bw.Write(g.flag);
            }
        }

        bw.Flush();
        bw.Close();
        fs.Close();
    }
    
}


public class GridCell
{
    public bool iswalkable;
    public Vector3 pos;
    public Vector3 localpos;
    /// <summary>
    /// Starts as cliff, and CacluateWalkableArea overwrites it for every cell it creates.
    /// </summary>
    public int flag = (int)GridType.cliff;
}
