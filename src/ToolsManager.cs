/*
 * Static helpers; GetBezierVecList samples a quadratic Bezier curve that starts at startPos, bends
 * toward midPos and heads to endPos.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 所有工具类
/// </summary>
public class ToolsManager {


    /// <summary>
    /// 按贝赛尔规范计算出点的列表
    /// </summary>
    /// <param name="startPos"></param>
    /// <param name="endPos"></param>
    public static List<Vector3> GetBezierVecList(Vector3 startPos, Vector3 midPos, Vector3 endPos, int count = 100, float z = 0) {

        List<Vector3> outList = new List<Vector3>();

        // The step is fixed at 0.01 whatever count is, so t = i * 0.01. With the default count of
        // 100, the last point has t = 0.99, just short of endPos; other counts cover a different
        // span.
        for (int i = 0; i < count; i++) {
            Vector3 tmpPos = Vector3.zero;
            tmpPos.x = (1 - i * 0.01f) * (1 - i * 0.01f) * startPos.x + 2 * i * 0.01f * (1 - i * 0.01f) * midPos.x + i * 0.01f * i * 0.01f * endPos.x;
            tmpPos.y = (1 - i * 0.01f) * (1 - i * 0.01f) * startPos.y + 2 * i * 0.01f * (1 - i * 0.01f) * midPos.y + i * 0.01f * i * 0.01f * endPos.y;
            // z acts only as a flag: any nonzero value interpolates z, otherwise every point has z
            // = 0.
            if (z != 0) {
                tmpPos.z = (1 - i * 0.01f) * (1 - i * 0.01f) * startPos.z + 2 * i * 0.01f * (1 - i * 0.01f) * midPos.z + i * 0.01f * i * 0.01f * endPos.z;
                }
            outList.Add(tmpPos);
        }

        return outList;
    }

    public static void MoveGameObjectInBezier() {
    
    
    }
	
}
