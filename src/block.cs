using UnityEngine;

/// <summary>
/// Data for one box: colour, slot and move direction.
/// </summary>
public class block
{
   public  int type;
   public  int pos;
   public  int mov;
   public block()
    {
    }
/// <param name="_type">颜色编号 0 1 2 3 4 5</param>
/// <param name="_pos">5个盒子的位置，共8个位置= 10*N 5+10n... </param>
/// <param name="_mov">移动方向</param>
   public void Init(int _type,int _pos, int _mov)
    {
        type = _type;
        pos = _pos;
        mov = _mov;
    }
};
