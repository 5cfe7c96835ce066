/*
 * Spawns four satellite balls off screen, parents them to the camera group, and sends them to
 * flank positions as power levels are added: level 1 brings A and B, level 2 adds C, and the plus
 * level adds D and moves the rest to new slots. Each LateUpdate clears a 256 by 192 texture. While
 * lines are shown, it draws a two-pixel laser between neighbouring acquired balls that are both on
 * screen, and line-casts the same segment to hit enemies and remove enemy bullets. The texture is
 * shown through a fresh sprite on the ScreenOverlay object, and a coroutine steps the laser colour
 * through lazerCycle.
 */
using UnityEngine;
using System.Collections;

public class BuddyBallManager_Magenta : BuddyBall_Base 
{
	GameObject buddyBall_A;
	GameObject buddyBall_B;
	GameObject buddyBall_C;
	GameObject buddyBall_D;
	/// <summary>
	/// gotBB_A covers balls A and B, gotBB_B covers C, and gotBB_C covers D; Fire, the enable
	/// toggles and LateUpdate check these flags before touching a ball.
	/// </summary>
	bool gotBB_A = false;
	bool gotBB_B = false;
	bool gotBB_C = false;

	GameObject buddyBall_OffScreenPos;
	public GameObject buddyBallProto;
	GameObject camMover;
	private bool showLines = true;
	/// <summary>
	/// Covers the whole texture: setting center on an empty Rect puts its corner at (0, 0), and the
	/// width and height then stretch it to 256 by 192.
	/// </summary>
	Rect overlay;
	/// <summary>
	/// Canvas for the laser lines, redrawn from scratch each frame in LateUpdate.
	/// </summary>
	Texture2D tex;
	/// <summary>
	/// Sprite shown last frame, kept so it can be destroyed once its replacement is assigned.
	/// </summary>
	Sprite overlaySprite;

	GameObject flankPos_A1;
	GameObject flankPos_A2;

	GameObject flankPos_B1;
	GameObject flankPos_B2;
	GameObject flankPos_B3;

	GameObject flankPos_C1;
	GameObject flankPos_C2;
	GameObject flankPos_C3;
	GameObject flankPos_C4;

	GameObject connect_1;
	GameObject connect_2;
	GameObject connect_3;

	public GameObject connect_Proto;

	/// <summary>
	/// Must hold at least one colour, since LateUpdate indexes it with cycleIndex.
	/// </summary>
	public Color[] lazerCycle;
	int cycleIndex = 0;

	Color lineColor;
	
	Color oldColor;
	public Texture2D lineTexture;
	
	public override void Start()
	{
		tex = new Texture2D(256, 192);
		// Point filtering keeps each drawn pixel sharp instead of blending it with its neighbours.
		tex.filterMode = FilterMode.Point;
		tex.wrapMode = TextureWrapMode.Clamp;

		transform.parent = GameObject.Find("Ship").transform;
		camMover = GameObject.Find ("CameraMoveGroup");

		flankPos_A1 = GameObject.Find ("BB_Pos_A1");
		flankPos_A2 = GameObject.Find ("BB_Pos_A2");
		flankPos_B1 = GameObject.Find ("BB_Pos_B1");
		flankPos_B2 = GameObject.Find ("BB_Pos_B2");
		flankPos_B3 = GameObject.Find ("BB_Pos_B3");
		flankPos_C1 = GameObject.Find ("BB_Pos_C1");
		flankPos_C2 = GameObject.Find ("BB_Pos_C2");
		flankPos_C3 = GameObject.Find ("BB_Pos_C3");
		flankPos_C4 = GameObject.Find ("BB_Pos_C4");

		buddyBall_OffScreenPos = GameObject.Find ("BuddyBallPosition_OffScreen");

		buddyBall_A  = Instantiate (buddyBallProto, buddyBall_OffScreenPos.transform.position, buddyBallProto.transform.rotation) as GameObject;
		buddyBall_A.GetComponent <Sattelite_movement_V2>().followObject = buddyBall_OffScreenPos;
		// Each ball's delay is drawn within 0.02 of the prefab value read from A, e.g. 0.10 gives
		// 0.08 to 0.12, so the four balls get differing delays.
		float del = buddyBall_A.GetComponent <Sattelite_movement_V2>().movementDelay;
		buddyBall_A.GetComponent <Sattelite_movement_V2>().movementDelay = Random.Range (del - 0.02f, del + 0.02f);
		// Parenting to the camera group makes the ball's localPosition relative to it, which
		// LateUpdate turns into texture coordinates.
		buddyBall_A.transform.parent = camMover.transform;

		buddyBall_B  = Instantiate (buddyBallProto, buddyBall_OffScreenPos.transform.position, buddyBallProto.transform.rotation) as GameObject;
		buddyBall_B.GetComponent <Sattelite_movement_V2>().followObject = buddyBall_OffScreenPos;
		buddyBall_B.GetComponent <Sattelite_movement_V2>().movementDelay = Random.Range (del - 0.02f, del + 0.02f);
		buddyBall_B.transform.parent = camMover.transform;

		buddyBall_C  = Instantiate (buddyBallProto, buddyBall_OffScreenPos.transform.position, buddyBallProto.transform.rotation) as GameObject;
		buddyBall_C.GetComponent <Sattelite_movement_V2>().followObject = buddyBall_OffScreenPos;
		buddyBall_C.GetComponent <Sattelite_movement_V2>().movementDelay = Random.Range (del - 0.02f, del + 0.02f);
		buddyBall_C.transform.parent = camMover.transform;

		buddyBall_D  = Instantiate (buddyBallProto, buddyBall_OffScreenPos.transform.position, buddyBallProto.transform.rotation) as GameObject;
		buddyBall_D.GetComponent <Sattelite_movement_V2>().followObject = buddyBall_OffScreenPos;
		buddyBall_D.GetComponent <Sattelite_movement_V2>().movementDelay = Random.Range (del - 0.02f, del + 0.02f);
		buddyBall_D.transform.parent = camMover.transform;

		overlay = new Rect();
		overlay.center = new Vector2(0, 0);
		overlay.height = 192;
		overlay.width = 256;
		
		StartCoroutine(DoColourCycle());
		
		base.Start();
	}

	public override void AddBuddyBall_1 ()
	{
		gotBB_A = true;
		buddyBall_A.GetComponent<Sattelite_movement_V2>().TriggerSattelite(flankPos_A1);
		buddyBall_B.GetComponent<Sattelite_movement_V2>().TriggerSattelite(flankPos_A2);
	}
	public override void AddBuddyBall_2 ()
	{
		// Each level runs the one below first, so A and B are triggered before their follow
		// targets are moved here; a repeat call halves fireLimiter again.
		AddBuddyBall_1();
		gotBB_B = true;
		buddyBall_A.GetComponent<Sattelite_movement_V2>().followObject = flankPos_B1;
		buddyBall_B.GetComponent<Sattelite_movement_V2>().followObject = flankPos_B2;
		buddyBall_C.GetComponent<Sattelite_movement_V2>().TriggerSattelite(flankPos_B3);

		buddyBall_A.GetComponent<BuddyBall>().bulletLevel = 1;
		buddyBall_B.GetComponent<BuddyBall>().bulletLevel = 0;
		buddyBall_C.GetComponent<BuddyBall>().bulletLevel = 1;
		fireLimiter *= 0.5f;
	}
	public override void AddBuddyBall_Plus ()
	{
		// Runs levels 1 and 2 first, so fireLimiter is halved and then overwritten with 0.
		AddBuddyBall_2();
		gotBB_C = true;

		buddyBall_A.GetComponent<Sattelite_movement_V2>().followObject = flankPos_C1;
		buddyBall_B.GetComponent<Sattelite_movement_V2>().followObject = flankPos_C2;
		buddyBall_C.GetComponent<Sattelite_movement_V2>().followObject = flankPos_C3;
		buddyBall_D.GetComponent<Sattelite_movement_V2>().TriggerSattelite(flankPos_C4);
		
		buddyBall_A.GetComponent<BuddyBall>().bulletLevel = 2;
		buddyBall_B.GetComponent<BuddyBall>().bulletLevel = 0;
		buddyBall_C.GetComponent<BuddyBall>().bulletLevel = 0;
		buddyBall_D.GetComponent<BuddyBall>().bulletLevel = 2;
		fireLimiter = 0;
	}

	public override void Fire ()
	{
		if(allowFire && this.enabled == true)
		{
			// Clearing allowFire blocks further shots until it is set true again, as
			// EnableElements does.
			allowFire = false;

			if(gotBB_A == true)
			{
				buddyBall_A.GetComponent<BuddyBall>().Fire();
				buddyBall_B.GetComponent<BuddyBall>().Fire();
			}
			if(gotBB_B == true)
			{
				buddyBall_C.GetComponent<BuddyBall>().Fire();
			}
			if(gotBB_C == true)
			{
				buddyBall_D.GetComponent<BuddyBall>().Fire();
			}
			StartCoroutine(DoFireCount());
		}
	}

	public override void DisableElements ()
	{
		base.DisableElements ();
		
		allowFire = false;
		if(gotBB_A == true)
		{
			buddyBall_A.GetComponent<SpriteRenderer>().enabled = false;
			buddyBall_A.GetComponent<BoxCollider2D>().enabled = false;

			buddyBall_B.GetComponent<SpriteRenderer>().enabled = false;
			buddyBall_B.GetComponent<BoxCollider2D>().enabled = false;
		}
		if(gotBB_B == true)
		{
			buddyBall_C.GetComponent<SpriteRenderer>().enabled = false;
			buddyBall_C.GetComponent<BoxCollider2D>().enabled = false;
		}
		if(gotBB_C == true)
		{
			buddyBall_D.GetComponent<SpriteRenderer>().enabled = false;
			buddyBall_D.GetComponent<BoxCollider2D>().enabled = false;
		}

		// LateUpdate still clears the texture every frame, so turning this off removes the lines
		// on the next frame and stops their collision checks.
		showLines = false;
	}

	public override void EnableElements ()
	{
		base.EnableElements ();
		
		allowFire = true;
		if(gotBB_A == true)
		{
			buddyBall_A.GetComponent<SpriteRenderer>().enabled = true;
			buddyBall_A.GetComponent<BoxCollider2D>().enabled = true;
			
			buddyBall_B.GetComponent<SpriteRenderer>().enabled = true;
			buddyBall_B.GetComponent<BoxCollider2D>().enabled = true;
		}
		if(gotBB_B == true)
		{
			buddyBall_C.GetComponent<SpriteRenderer>().enabled = true;
			buddyBall_C.GetComponent<BoxCollider2D>().enabled = true;
		}
		if(gotBB_C == true)
		{
			buddyBall_D.GetComponent<SpriteRenderer>().enabled = true;
			buddyBall_D.GetComponent<BoxCollider2D>().enabled = true;
		}

		showLines = true;
	}

	/// <summary>
	/// LateUpdate runs after all Update calls, so the balls have moved for this frame before the
	/// lines are drawn from their positions.
	/// </summary>
	void LateUpdate ()
	{
		Color col = Color.clear;
		
		// A 49,152-entry array of transparent pixels wipes last frame's lines.
		Color[] pix = new Color[256 * 192];
		for (int i = 0; i < pix.Length; i++)
		{
			pix[i] = col;
		}
		tex.SetPixels(pix);
		if(showLines)
		{
			bool ba = IsBBOnScreen(buddyBall_A);
			bool bb = IsBBOnScreen(buddyBall_B);
			bool bc = IsBBOnScreen(buddyBall_C);
			bool bd = IsBBOnScreen(buddyBall_D);
			
			// A segment is drawn only when its level is acquired and both endpoints pass
			// IsBBOnScreen.
			if(gotBB_A && ba && bb)
			{
				// Texture column is local x plus 128, half the 256-pixel width, e.g. local x -20
				// lands on column 108; the second call one column over makes the beam two pixels
				// wide.
				DrawLine (tex, (int)(buddyBall_A.transform.localPosition.x + 128), (int)(buddyBall_A.transform.localPosition.y + 84), (int)(buddyBall_B.transform.localPosition.x + 128), (int)(buddyBall_B.transform.localPosition.y + 84), lazerCycle[cycleIndex]);
				DrawLine (tex, (int)(buddyBall_A.transform.localPosition.x + 129), (int)(buddyBall_A.transform.localPosition.y + 84), (int)(buddyBall_B.transform.localPosition.x + 129), (int)(buddyBall_B.transform.localPosition.y + 84), lazerCycle[cycleIndex]);
				
				
				
				// Collision uses world positions, not the texture coordinates used for drawing.
				DoLineCollision(buddyBall_A.transform.position, buddyBall_B.transform.position);
			}
			if(gotBB_B && bb && bc)
			{
				DrawLine (tex, (int)(buddyBall_B.transform.localPosition.x + 128), (int)(buddyBall_B.transform.localPosition.y + 84), (int)(buddyBall_C.transform.localPosition.x + 128), (int)(buddyBall_C.transform.localPosition.y + 84), lazerCycle[cycleIndex]);
				DrawLine (tex, (int)(buddyBall_B.transform.localPosition.x + 129), (int)(buddyBall_B.transform.localPosition.y + 84), (int)(buddyBall_C.transform.localPosition.x + 129), (int)(buddyBall_C.transform.localPosition.y + 84), lazerCycle[cycleIndex]);

				DoLineCollision(buddyBall_B.transform.position, buddyBall_C.transform.position);
			}
			if(gotBB_C && bc && bd)
			{
				DrawLine (tex, (int)(buddyBall_C.transform.localPosition.x + 128), (int)(buddyBall_C.transform.localPosition.y + 84), (int)(buddyBall_D.transform.localPosition.x + 128), (int)(buddyBall_D.transform.localPosition.y + 84), lazerCycle[cycleIndex]);
				DrawLine (tex, (int)(buddyBall_C.transform.localPosition.x + 129), (int)(buddyBall_C.transform.localPosition.y + 84), (int)(buddyBall_D.transform.localPosition.x + 129), (int)(buddyBall_D.transform.localPosition.y + 84), lazerCycle[cycleIndex]);
				
				DoLineCollision(buddyBall_C.transform.position, buddyBall_D.transform.position);
			}
		}

		
		// With one pixel per unit and a centred pivot, the 256 by 192 sprite spans 256 by 192
		// world units.
		Sprite s = Sprite.Create(tex, overlay, new Vector2(0.5f, 0.5f), 1);
		GameObject.Find("ScreenOverlay").GetComponent<SpriteRenderer>().sprite = s;
		// The old sprite is destroyed only after the renderer points at the new one.
		if (overlaySprite != null) { Destroy(overlaySprite); }
		overlaySprite = s;
		// Apply uploads this frame's SetPixel changes so the sprite shows them.
		tex.Apply();
	}

	/// <summary>
	/// Linecast reports only the first hit in each layer, so per segment and frame at most one
	/// enemy is hit and one enemy bullet removed.
	/// </summary>
	void DoLineCollision (Vector3 lineStart, Vector3 lineEnd)
	{
		// Visible only in the editor's Scene view.
		Debug.DrawLine(lineStart, lineEnd, Color.green);

		RaycastHit2D r = UnityEngine.Physics2D.Linecast (lineStart, lineEnd, 1 << LayerMask.NameToLayer("Enemies"));
		RaycastHit2D ri = UnityEngine.Physics2D.Linecast (lineStart, lineEnd, 1 << LayerMask.NameToLayer("EnemyBullet"));

		if(r.collider != null)
		{
			if(r.collider.gameObject.GetComponent<Enemy_Base>())
			{
				r.collider.gameObject.GetComponent<Enemy_Base>().EnemyHit(buddyBall_A);
			}
		}

		if(ri.collider != null)
		{
			Destroy (ri.collider.gameObject);
		}
	}

	/// <summary>
	/// Integer Bresenham line: the axis with the larger change advances every step, and the other
	/// advances when the error term reaches zero. Tracing (0,0) to (4,2): dx=8, dy=4, and fraction
	/// starts at 0. Pixels (0,0), (1,1), (2,1) and (3,2) are set, and the loop stops once within
	/// one column of the end.
	/// </summary>
	void DrawLine (Texture2D tex, int x0, int y0, int x1, int y1, Color col)
	{
		int dy = (int)(y1-y0);
		int dx = (int)(x1-x0);
		int stepx, stepy;
		
		if(dy < 0) {dy = -dy; stepy = -1; }
		else { stepy = 1; }
		if(dx < 0) { dx = -dx; stepx = -1; }
		else { stepx = 1; }
		dy <<= 1; // dy is now 2*dy
		dx <<= 1; // dx is now 2*dx
		
		float fraction = 0;
		tex.SetPixel(x0, y0, col);
		if(dx > dy) 
		{
			// Doubling the deltas lets the half-pixel midpoint test start as dy - dx/2 without
			// fractions.
			fraction = dy - (dx >> 1);
			while (Mathf.Abs(x0 - x1) > 1)
			{
				if(fraction >= 0) 
				{
					y0 += stepy;
					fraction -= dx;
				}
				x0 += stepx;
				fraction += dy;
				
				{
					tex.SetPixel(x0, y0, col);
				}
			}
		}
		else
		{
			// Same walk with the axes swapped for steep lines, where y changes at least as much as
			// x.
			fraction = dx - (dy >> 1);
			while (Mathf.Abs(y0 - y1) > 1)
			{
				if (fraction >= 0)
				{
					x0 += stepx;
					fraction -= dy;
				}
				y0 += stepy;
				fraction += dx;

				{
					tex.SetPixel(x0, y0, col);
				}
			}
		}
	}


	
	private IEnumerator DoColourCycle ()
	{
		while(true)
		{
			cycleIndex ++;
			
			
			// Wraps to 0 after the last colour, so with 0.1 s steps and four colours the full
			// cycle repeats every 0.4 s.
			if(cycleIndex == lazerCycle.Length) {cycleIndex = 0;}
			
			yield return new WaitForSeconds(0.1f);
		}
	}//---------------------------------- coroutine ColourCycle

	/// <summary>
	/// Looks up CameraMoveGroup on every call and asks its CameraMover, with fixed margins of 8 and
	/// -8, whether the ball is off screen.
	/// </summary>
	private bool IsBBOnScreen(GameObject bball)
	{
		bool ret = true;
		GameObject camMov = GameObject.Find ("CameraMoveGroup");
		if (camMov.GetComponent <CameraMover>().IsOffScreen(bball,8f, -8f, -8f, 8f))
		{
			ret = false;
		}
		return ret;
	}
}
