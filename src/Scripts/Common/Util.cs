using UnityEngine;

public static class Util
{
    //각도(도)를 방향 벡터로
    public static Vector3 DirFromAngle(float angle)
    {
        return new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0);
    }

    //a에서 b로 향하는 각도 (0 ~ 360)
    public static float GetAngle360(Vector3 a, Vector3 b)
    {
        Vector3 dir = b - a;
        return AngleChange360(Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
    }

    public static float AngleChange360(float angle)
    {
        // C# % keeps the sign of the dividend, so -30 % 360 is -30 and the add below turns it into
        // 330.
        angle = angle % 360f;
        if (angle < 0)
        {
            angle += 360f;
        }
        return angle;
    }

    //반사면의 각도와 공의 반대 각도로 튕겨나가는 각도
    public static float ReflectAngle(float reflectorAngle, float oppositeAngle)
    {
        // Example: a ball moving at 45 has opposite 225; off a 0 degree surface it leaves at 0 -
        // 225 + 180 = -45, wrapped to 315.
        return AngleChange360(reflectorAngle * 2 - oppositeAngle + 180);
    }

    //y축이 from에서 to를 향하게 하는 z 회전
    public static Quaternion GetRotFromVectors(Vector3 from, Vector3 to)
    {
        Vector3 dir = to - from;
        // Atan2 measures from the x axis, and the -90 turns that into a rotation of the object's y
        // axis.
        return Quaternion.Euler(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - 90);
    }
}
