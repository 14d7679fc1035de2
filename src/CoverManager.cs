/*
 * Tracks the player's current cover and moves the player along a chain of CoverJump nodes.
 * JumpCover places the CoverJump prefab at the player, then Update walks its nodes pair by pair,
 * lerping the player's position and turning it toward each segment's end. The transition ends at a
 * node that has no next node.
 */
using UnityEngine;

public class CoverManager : MonoBehaviour {

    public static CoverManager instance;

    public Cover currentCover;
	
	public GameObject CoverJumpPrefab;
	
	public bool InTransition;
	
	CoverJump currentCoverJump;
	CoverJump.Node currentNode;
	
	int jumpIndex;
	
	private Transform player;
	private float startTime;
	private float journeyLength;
	private Quaternion targetRotation;
	Vector3 startPos = Vector3.zero;
	Vector3 endPos = Vector3.zero;
	private float smooth = 2f;
	private float rotateSpeed = 3f;

    public void Init() {
        instance = this;
    }

    public void SetCover (Cover cover) {
        currentCover = cover;

        GameManager.instance.player.EnterCover();
    }

	public void RemoveCover (Cover cover) {
        currentCover = null;

        GameManager.instance.player.ExitCover();
    }
	
	public void JumpCover(){
		player = GameManager.instance.player.transform; 
		// The prefab's own component is used and repositioned, so its nodes are laid out relative
		// to the player's position and yaw.
		currentCoverJump = CoverJumpPrefab.GetComponent<CoverJump>();
		currentCoverJump.transform.position = player.position;
		currentCoverJump.transform.eulerAngles = new Vector3(0, player.eulerAngles.y, 0);
		
        // animate player
        GameManager.instance.player.animationCharacter.JumpCover();
		
		// Starts at -1 so the first UpdatePoint advances to node 0.
		jumpIndex = -1;
		
		currentNode = currentCoverJump.Nodes[0];
		
		UpdatePoint(currentNode);
		
		InTransition = true;
	}
	
	void Update(){
		if(InTransition == true){
			// A zero-length segment, or the zeroed positions before any segment is set, skips
			// straight to the next node, which also keeps MovePlayer from dividing by a zero
			// journeyLength.
			if(endPos != startPos){
				
				MovePlayer();

			}else{
				
				UpdatePoint(currentNode);
				
			}
		}
	}
	
	/// <summary>
	/// Lerp clamps the fraction at 1; at 2 units per second, a 4-unit segment takes 2 seconds.
	/// Turning uses a per-frame fraction of min(3 × deltaTime, 1), about 0.05 at 60 frames per
	/// second.
	/// </summary>
	void MovePlayer(){
		// Distance moved = time * speed ( magnitude of velocity).
        float distCovered = (Time.time - startTime) * smooth;

        // Fraction of journey completed = current distance divided by total distance.
        float fracJourney = distCovered / journeyLength;

        // Set our position as a fraction of the distance between the markers.
		player.position = Vector3.Lerp(startPos, endPos, fracJourney);
	 
		// Advances once within 0.05 units of the segment end.
		if((player.position-endPos).sqrMagnitude < 0.05f * 0.05f){
			UpdatePoint(currentNode);
		}

		if (player.position != endPos){
			targetRotation = Quaternion.LookRotation(endPos - player.position);
			float str = Mathf.Min(rotateSpeed * Time.deltaTime, 1);
			player.rotation = Quaternion.Lerp(player.rotation, targetRotation, str);
		}
	}
	
	void UpdatePoint(CoverJump.Node startNode){

		jumpIndex++;
		
		currentNode = currentCoverJump.Nodes[jumpIndex];
		
		if(currentNode.nextNode == null){
			EndJump();
		}else{
			startPos = currentNode.thisNode.transform.position;
			endPos = currentNode.nextNode.transform.position;
			startTime = Time.time;
        	journeyLength = Vector3.Distance(startPos, endPos);
		}
	}
	
	void EndJump(){
		
		InTransition = false;
	}
}
