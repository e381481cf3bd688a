/*
 * Lets one player draw bars by dragging inside their own horizontal band: a press in the band
 * starts a preview line, dragging moves its end, and release turns it into a CBar taken from
 * CObjectPool. Line length is capped by that player's remaining bar distance on CGameManager, and
 * each bar built subtracts its length from it. Touch follows one finger at a time, and the mouse
 * is read only when no touch exists. Live bars stay in barList for group pause, resume and
 * removal, each leaving through BarOut.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class CBarDrag : MonoBehaviour{

	private LineRenderer lineRenderer;
	/// <summary>
	/// True while a line is being drawn; it gates drag updates and keeps a second finger from
	/// starting another line.
	/// </summary>
	private bool drag;
	private CGameManager gameManager;
	
	public GameObject barGo;
	private GameObject barOb;
	public Player player;

	private List<CBar> barList = new List<CBar>();
    [SerializeField]
    private Color color;
    private Vector2 barDir = Vector2.zero;
	/// <summary>
	/// The touch that began the current line; only its fingerId is compared against later touches.
	/// </summary>
	private Touch choiceTouch = new Touch ();
	// Use this for initialization

	void Awake()
	{
		lineRenderer = GetComponent<LineRenderer> ();
	}
	void Start ()
	{
		gameManager = CGameManager.instance;
		Ready ();
	}
	
	// Update is called once per frame
	void Update (){

        // Nothing is drawn while play is off or the pointer sits over UI, so taps on buttons never
        // start a line.
        if(CGameManager.instance.Play == false)
        {
            return;
        }

        if (EventSystem.current.IsPointerOverGameObject())
		{
			return;
		}

		if(Input.touchCount > 0)
		{	
			// Every touch is examined each frame: Began may start a line, while Moved and Ended or
			// Canceled act only for the finger saved in choiceTouch.
			for(int i = 0;i < Input.touchCount; i++)
			{
				if(Input.GetTouch(i).phase == TouchPhase.Began && !EventSystem.current.IsPointerOverGameObject(Input.GetTouch(i).fingerId))
				{
					ScreenTouchDown(Input.GetTouch(i));
				}
				
				if(Input.GetTouch(i).phase == TouchPhase.Moved)
				{
						if(drag == true)
						{
							if(choiceTouch.fingerId == Input.GetTouch (i).fingerId){
								if(player == Player.Player1)
								{
                                    ScreenTouchDrag(Input.GetTouch(i));
                                    
								}
								else if(player == Player.Player2)
								{
									ScreenTouchDrag(Input.GetTouch(i));
								}
							}
						}
				}
			
			
				if(Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled)
				{
						if(drag == true)
						{
							if(choiceTouch.fingerId == Input.GetTouch (i).fingerId){
								if(player == Player.Player1)
								{
								ScreenTouchUp();
								drag = false;
							}
							else if(player == Player.Player2)
							{
								ScreenTouchUp();
								drag = false;
							}
						}

					}
				}
			}
		}
		else if(Input.GetMouseButtonDown(0))
			ScreenDown();
		else if(Input.GetMouseButton(0) && drag)
			ScreenDrag();
		else if(Input.GetMouseButtonUp(0))
			ScreenUp();
	}
	
	/// <summary>
	/// Player 1's band runs up from barAreaLow to barArea, while for player 2 barArea is the lower
	/// limit and barAreaLow the upper, so the comparisons flip; a press outside the band starts
	/// nothing, and inside it both line ends begin at the press point.
	/// </summary>
	void ScreenDown(){
		
		Vector3 mousePos = GetEditorPos ();
		
		
		if(player == Player.Player1){
			if(mousePos.y >= gameManager.barAreaLow[(int)player])
			{
				if(mousePos.y <= gameManager.barArea[(int)player]){
				lineRenderer.enabled = true;
				drag = true;
				
				

				lineRenderer.startColor = color;
				lineRenderer.endColor = color;

				lineRenderer.SetPosition (0, mousePos);
				lineRenderer.SetPosition (1, mousePos);
				}
			}
		}
		else{
			if(mousePos.y <= gameManager.barAreaLow[(int)player])
			{
				if(mousePos.y >= gameManager.barArea[(int)player]){
				lineRenderer.enabled = true;
				drag = true;
			
					
					lineRenderer.startColor = color;
					lineRenderer.endColor = color;
				
				lineRenderer.SetPosition (0, mousePos);
				lineRenderer.SetPosition (1, mousePos);
				}
			}
		}
	}

	/// <summary>
	/// Same band test as ScreenDown, but the touch is also saved so only that finger can move or
	/// finish the line.
	/// </summary>
	void ScreenTouchDown(Touch touch)
	{
		if(drag) // 다른 손가락으로 그리는 중
			return;
		Vector3 pos = GetTouchPos (touch);
		if(player == Player.Player1){
			if(pos.y >= gameManager.barAreaLow[(int)player])
			{
				if(pos.y <= gameManager.barArea[(int)player]){
				
					lineRenderer.enabled = true;
				drag = true;
				choiceTouch = touch;
					lineRenderer.startColor = color;
					lineRenderer.endColor = color;
				
				lineRenderer.SetPosition (0, pos);
				lineRenderer.SetPosition (1, pos);
				}
			}
		}
		
		else if(player == Player.Player2){
			if(pos.y <= gameManager.barAreaLow[(int)player])
			{
				if(pos.y >= gameManager.barArea[(int)player]){
				
					lineRenderer.enabled = true;
				choiceTouch = touch;
				drag = true;
					lineRenderer.startColor = color;
					lineRenderer.endColor = color;
				
				lineRenderer.SetPosition (0, pos);
				lineRenderer.SetPosition (1, pos);
				}
			}
		}

		

	}
	/// <summary>
	/// Moves the line's end toward the finger within the remaining budget: with none left it stays
	/// on the start, and past the budget it stops at start plus direction times budget, e.g. start
	/// (0,0), finger (3,4), budget 2 gives (1.2,1.6); OutPosCheck then keeps it inside the band.
	/// </summary>
	void ScreenTouchDrag(Touch touch)
	{
		
		
		Vector3 pos = GetTouchPos (touch);
		
		barDir = pos - lineRenderer.GetPosition (0);
		barDir = barDir.normalized;
		
		float distance = Vector3.Distance (lineRenderer.GetPosition (0),pos);
        float totalDistance = player == Player.Player1 ? gameManager.Player1BarDistance : gameManager.Player2BarDistance;

        if (totalDistance <= 0)
        {
            Vector3 viewPos = lineRenderer.GetPosition(0);
            OutPosCheck(barDir, viewPos);
        }

        else if (distance > totalDistance)
        {
            

            Vector3 distancePos = lineRenderer.GetPosition(0) + (Vector3)barDir * totalDistance;
            OutPosCheck(barDir, distancePos);
        }
        else
        {
            OutPosCheck(barDir, pos);
        }
	}

		void ScreenTouchUp()
		{
			CrateBar();
		}
		
		/// <summary>
		/// Mouse counterpart of ScreenTouchDrag, with the same budget cap and band clamp.
		/// </summary>
		void ScreenDrag(){
		Vector3 mousePos = GetEditorPos ();
		barDir = mousePos - lineRenderer.GetPosition (0);
		barDir = barDir.normalized;
		
		float distance = Vector3.Distance (lineRenderer.GetPosition (0),mousePos);
       float totalDistance = player == Player.Player1 ? gameManager.Player1BarDistance : gameManager.Player2BarDistance;

        if (totalDistance <= 0)
        {
            Vector3 viewPos = lineRenderer.GetPosition(0);
            OutPosCheck(barDir, viewPos);
        }

        else if (distance > totalDistance)
        {
            

            Vector3 distancePos = lineRenderer.GetPosition(0) + (Vector3)barDir * totalDistance;
            OutPosCheck(barDir, distancePos);
        }
        else
        {
            OutPosCheck(barDir, mousePos);
        }
	}

	/// <summary>
	/// Drops a line in progress without building a bar; bars already built stay.
	/// </summary>
	public void PlayEnd()
	{
	
			lineRenderer.enabled = false;
			drag = false;
	}



		/// <summary>
		/// An end outside the band is pulled back along the drag direction to where the line
		/// crosses the edge it passed, x = x0 − (y0 − edge) / dir.y × dir.x; e.g. start (0,1),
		/// direction (0.6,0.8), edge 3 gives (1.5,3). A level drag keeps the end at the start's
		/// height, inside the band, so it never reaches these branches.
		/// </summary>
		void OutPosCheck(Vector2 barDir, Vector3 outPos )
		{
			if(player == Player.Player1){
            if (outPos.y > gameManager.barArea[(int)player])
            {
				
				Vector3 viewPos = Vector2.zero;
                viewPos.y = gameManager.barArea[(int)player];
                viewPos.x = lineRenderer.GetPosition(0).x - (lineRenderer.GetPosition(0).y - gameManager.barArea[(int)player]) / barDir.y * barDir.x;

                outPos = viewPos;
			}
            else if (outPos.y < gameManager.barAreaLow[(int)player])
            {
               

                Vector3 viewPos = Vector2.zero;
                viewPos.y = gameManager.barAreaLow[(int)player];
                viewPos.x = lineRenderer.GetPosition(0).x - (lineRenderer.GetPosition(0).y - gameManager.barAreaLow[(int)player]) / barDir.y * barDir.x;

                outPos = viewPos;
            }
        }
		else{
            if (outPos.y < gameManager.barArea[(int)player])
            {
               

                Vector3 viewPos = Vector2.zero;
                viewPos.y = gameManager.barArea[(int)player];
                viewPos.x = lineRenderer.GetPosition(0).x - (lineRenderer.GetPosition(0).y - gameManager.barArea[(int)player]) / barDir.y * barDir.x;

                outPos = viewPos;
            }
                else if(outPos.y > gameManager.barAreaLow[(int)player])
            {
               

                Vector3 viewPos = Vector2.zero;
                viewPos.y = gameManager.barAreaLow[(int)player];
                viewPos.x = lineRenderer.GetPosition(0).x - (lineRenderer.GetPosition(0).y - gameManager.barAreaLow[(int)player]) / barDir.y * barDir.x;

                outPos = viewPos;
            }
		}
	    lineRenderer.SetPosition (1, outPos);
    }

	void ScreenUp(){

		if (drag == true) {
			CrateBar ();
				drag = false;
		}
	}
	
	Vector3 GetEditorPos(){
		Vector3 pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		pos.z = 0;
		return pos;
	}
	
	Vector3 GetTouchPos(Touch touch)
	{
		if (Input.touchCount <= 0)
			return Vector3.zero;

		Vector3 pos = Camera.main.ScreenToWorldPoint (touch.position);
		
		pos.z = 0;
		return pos;
	}
	
	/// <summary>
	/// A line with length becomes a bar given both ends, the game's duration, BarOut as its removal
	/// callback and the owner; it joins barList and its length is charged to that player's budget,
	/// and the preview line hides either way.
	/// </summary>
	public void CrateBar()
	{
		// 길이가 없는 바는 만들지 않는다
		if (Vector3.Distance (lineRenderer.GetPosition (0), lineRenderer.GetPosition (1)) <= 0) {
			lineRenderer.enabled = false;
			return;
		}
		barOb = CObjectPool._current.GetObject (barGo);
		barOb.transform.position = Vector3.zero;
		CBar bar = barOb.GetComponent <CBar> ();
		
		bar.CreateBar (lineRenderer.GetPosition (0), lineRenderer.GetPosition (1), gameManager.barDurationTime, BarOut,player);
		
		
		barList.Add (bar);
		
		
		float distance = Vector3.Distance (lineRenderer.GetPosition (0), lineRenderer.GetPosition (1));
		
		if(player == Player.Player1){
			// Dragging caps the line at the remaining budget and the band clamp only shortens it,
			// so this leaves the budget at zero or above unless it changed during the drag.
			gameManager.Player1BarDistance -= distance;
		}
		else{
			gameManager.Player2BarDistance -= distance;
		}
		lineRenderer.enabled = false;
		
		
		
	}
	
	/// <summary>
	/// Given to each bar in CrateBar; dropping the bar keeps pause, resume and removal from
	/// reaching it again.
	/// </summary>
	void BarOut(CBar bar){
		barList.Remove (bar);
	}
	
	public void BarAllRemove()
	{
		
		// Walking backward stays correct even if BarRemove calls BarOut and shrinks the list
		// mid-loop; Clear then empties whatever is left.
		for(int i = barList.Count -1 ; i >= 0 ; i --){
			barList[i].BarRemove ();
		}
		barList.Clear ();
	}

    public void Pause()
    {
        for (int i = 0; i < barList.Count; i++)
        {
            barList[i].GamePause();
        }
    }

    public void Resume()
    {
        for (int i = 0; i < barList.Count; i++)
        {
            barList[i].GameResume();
        }
    }
	
	/// <summary>
	/// Hides the preview line and removes every live bar; Start runs it once before any input is
	/// read.
	/// </summary>
	public void Ready()
	{
		lineRenderer.enabled = false;

      

        BarAllRemove ();

	}
}
