/*
 * Test bar drawn as a LineRenderer segment at a given angle. TestStart records the angles from the
 * child box collider to the four corners of a strip around that segment. GetAngle then places a
 * ball's position in one of four arcs between those corner angles and writes the side's name to
 * the text. It returns the bar angle for Bottom and Top, or the bar angle minus 90 for Left and
 * Right.
 */
using UnityEngine;
using UnityEngine.UI;
public class CTestBar : MonoBehaviour
{
    private float angle;

    private BoxCollider2D _boxCollider2D;
    private LineRenderer lineRenderer;

    public Transform topLeft;
    public Transform topRight;
    public Transform bottomLeft;
    public Transform bottomRight;

    private float checkTopLeftAngle;
    private float checkTopRightAngle;
    private float checkBottomLeftAngle;
    private float checkBottomRightAngle;

    public Transform checkPos;


    public Text text;

    private void Awake()
    {
        lineRenderer = GetComponent<LineRenderer>();
        _boxCollider2D = GetComponentInChildren<BoxCollider2D>();
    }
    public void TestStart(float angle)
    {
        this.angle = angle;
        // The endpoints are unit directions at angle and angle + 180, so the segment is 2 long and
        // centered on the origin of the line's space.
        lineRenderer.SetPosition(0, Util.DirFromAngle(angle));
        lineRenderer.SetPosition(1, Util.DirFromAngle(angle + 180));
        // Perpendicular offsets of 0.235 + 0.025 = 0.26 to each side; the top corners use right
        // and the bottom corners use left.
        Vector2 left = Util.DirFromAngle(angle + 90) * (0.235f + 0.025f);
        Vector2 right = Util.DirFromAngle(angle - 90) * (0.235f + 0.025f);

        checkTopLeftAngle = Util.GetAngle360(_boxCollider2D.transform.localPosition,
            new Vector3(lineRenderer.GetPosition(0).x + right.x, lineRenderer.GetPosition(0).y + right.y));
        checkTopRightAngle = Util.GetAngle360(_boxCollider2D.transform.localPosition,
            new Vector3(lineRenderer.GetPosition(1).x + right.x, lineRenderer.GetPosition(1).y + right.y));
        checkBottomLeftAngle = Util.GetAngle360(_boxCollider2D.transform.localPosition,
            new Vector3(lineRenderer.GetPosition(0).x + left.x, lineRenderer.GetPosition(0).y + left.y));
        checkBottomRightAngle = Util.GetAngle360(_boxCollider2D.transform.localPosition,
            new Vector3(lineRenderer.GetPosition(1).x + left.x, lineRenderer.GetPosition(1).y + left.y));

        _boxCollider2D.transform.rotation = Util.GetRotFromVectors(Vector2.zero, Util.DirFromAngle(angle + 90));
    }

    bool CheckUpDown(float checkDown, float checkUp, float ballAngle, string dirStr)
    {
        // The arc runs upward from checkDown to checkUp. When checkDown is not below checkUp, the
        // arc wraps through 0, so meeting either bound is enough. For example, with down 350 and
        // up 20, the angles 355 and 10 match but 180 does not.
        if(checkDown < checkUp)
        {
            if (checkDown <= ballAngle && checkUp > ballAngle)
            {
                text.text = dirStr;
                return true;
            }
        }
        else
        {     
            if (checkDown <= ballAngle || checkUp > ballAngle)
            {
                text.text = dirStr;
                return true;
            }
        }

        return false;
    }

    float CheckDir(Transform ballPos)
    {
        // Arcs are tried in the order Bottom, Top, Left, Right, and the first match wins; if none
        // matches, the bar angle is returned.
        float ballRotAngle = Util.GetAngle360(transform.position, ballPos.position);
        if (CheckUpDown(Util.AngleChange360(checkTopRightAngle), Util.AngleChange360(checkTopLeftAngle), ballRotAngle,"Bottom"))
        {
            return angle;
        }
        if (CheckUpDown(Util.AngleChange360(checkBottomLeftAngle), Util.AngleChange360(checkBottomRightAngle), ballRotAngle, "Top"))
        {
            return angle;
        }
        if (CheckUpDown(Util.AngleChange360(checkBottomRightAngle), Util.AngleChange360(checkTopRightAngle), ballRotAngle, "Left"))
        {
            return angle - 90;
        }
        if (CheckUpDown(Util.AngleChange360(checkTopLeftAngle), Util.AngleChange360(checkBottomLeftAngle), ballRotAngle, "Right"))
        {
            return angle - 90;
        }
        return angle;
    }

    public float GetAngle(Transform ballPos)
    {
        // Disables the box collider found in Awake before answering, so it raises no more trigger
        // contacts until it is enabled again.
        _boxCollider2D.enabled = false;
        return CheckDir(ballPos);
    }
}
