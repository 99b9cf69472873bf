/*
 * Keeps a 3×3 patch of square ground tiles centred under the player so the ground seems endless.
 * Start fills a grid with eight assigned tiles around this object's own tile and lays them out.
 * Every three seconds CheckPositon finds the tile the player stands on; if it is not the centre,
 * it rotates the grid so that tile becomes the centre and lays all tiles out again around it.
 * Tiles are only moved, never created or destroyed.
 */
using UnityEngine;

public class InfiniteTerrain : MonoBehaviour
{
	public GameObject PlayerObject;
	public float defaultSize = 150f;
	/// <summary>
	/// Eight neighbour tiles, copied into _groundGrid in row-major order with this object's own
	/// tile slotted into the centre.
	/// </summary>
	public GameObject[] groundGrid = new GameObject[8];
	/// <summary>
	/// Row index follows x (row 0 at -defaultSize, row 2 at +defaultSize), and column index follows
	/// z reversed (column 0 at +defaultSize, column 2 at -defaultSize).
	/// </summary>
	private GameObject[,] _groundGrid = new GameObject[3,3];
	
	void Awake(){
		// The first check comes three seconds in, after Start has filled _groundGrid.
		InvokeRepeating("CheckPositon", 3f, 3f);
	}
	
	void CheckPositon(){
		Vector3 playerPosition = PlayerObject.transform.position;
		GameObject moveObject = null;
		int moveIndex1 = 0;
		int moveIndex2 = 0;
		
		for(int a=0; a<3; a++){
			for(int b=0; b<3; b++){
				// Treats each tile's position as the lowest x and z corner of a defaultSize
				// square; edges count on both sides, so a point on a shared edge matches the first
				// tile scanned.
				if(playerPosition.x >= _groundGrid[a,b].transform.position.x){
					if(playerPosition.x <= _groundGrid[a,b].transform.position.x + defaultSize){
						if(playerPosition.z >= _groundGrid[a,b].transform.position.z){
							if(playerPosition.z <= _groundGrid[a,b].transform.position.z + defaultSize){
								moveObject = _groundGrid[a,b];
								// Offsets fall in -1..1; e.g. a player on [0,1] gives (1,0), which
								// adds one to every row index with 2 wrapping to 0, so that tile
								// lands at [1,1].
								moveIndex1 = 1 - a;
								moveIndex2 = 1 - b;
								break;
							}
						}
					}
				}
			}
			if(moveObject != null){
				break;
			}
		}
		
				// If the player is on no tile, moveObject is null and both offsets stay 0, so the
				// grid is copied unchanged and only laid out again.
				if(moveObject != _groundGrid[1,1]){
					GameObject[,] _tempGrid = new GameObject[3,3];
					for(int i=0; i<3;i++){
						for(int j=0; j<3; j++){
							// Because an offset is at most one step, a single wrap from 3 to 0 or
							// from -1 to 2 is enough.
							int getI = i + moveIndex1;
							if(getI < 0){
								getI = 2;
							}else if(getI > 2){
								getI = 0;
							}
							int getJ = j + moveIndex2;
							if(getJ < 0){
								getJ = 2;
							}else if(getJ > 2){
								getJ = 0;
							}
							_tempGrid[getI,getJ] = _groundGrid[i,j];
						}
					}
					_groundGrid = _tempGrid;
					UpdateTerrainPositionsAndNeighbors();
				}
	}
	
	// Use this for initialization
	void Start ()
	{
		_groundGrid[0,0] = groundGrid[0];
		_groundGrid[0,1] = groundGrid[1];
		_groundGrid[0,2] = groundGrid[2];
		_groundGrid[1,0] = groundGrid[3];
		_groundGrid[1,1] = gameObject;
		_groundGrid[1,2] = groundGrid[4];
		_groundGrid[2,0] = groundGrid[5];
		_groundGrid[2,1] = groundGrid[6];
		_groundGrid[2,2] = groundGrid[7];
		UpdateTerrainPositionsAndNeighbors();
	}
	
		/// <summary>
		/// Each neighbour is placed relative to the centre tile at the centre's height, so the
		/// centre never moves and the other eight snap to the adjacent squares.
		/// </summary>
		void UpdateTerrainPositionsAndNeighbors()
	{
		_groundGrid[0,0].transform.position = new Vector3 (_groundGrid[1,1].transform.position.x - defaultSize, _groundGrid[1,1].transform.position.y, _groundGrid[1,1].transform.position.z + defaultSize);
		_groundGrid[0,1].transform.position = new Vector3 (_groundGrid[1,1].transform.position.x - defaultSize, _groundGrid[1,1].transform.position.y, _groundGrid[1,1].transform.position.z);
		_groundGrid[0,2].transform.position = new Vector3 (_groundGrid[1,1].transform.position.x - defaultSize, _groundGrid[1,1].transform.position.y, _groundGrid[1,1].transform.position.z - defaultSize);
		_groundGrid[1,0].transform.position = new Vector3 (_groundGrid[1,1].transform.position.x, _groundGrid[1,1].transform.position.y, _groundGrid[1,1].transform.position.z + defaultSize);
		_groundGrid[1,2].transform.position = new Vector3 (_groundGrid[1,1].transform.position.x, _groundGrid[1,1].transform.position.y, _groundGrid[1,1].transform.position.z - defaultSize);
		_groundGrid[2,0].transform.position = new Vector3 (_groundGrid[1,1].transform.position.x + defaultSize, _groundGrid[1,1].transform.position.y, _groundGrid[1,1].transform.position.z + defaultSize);
		_groundGrid[2,1].transform.position = new Vector3 (_groundGrid[1,1].transform.position.x + defaultSize, _groundGrid[1,1].transform.position.y, _groundGrid[1,1].transform.position.z);
		_groundGrid[2,2].transform.position = new Vector3 (_groundGrid[1,1].transform.position.x + defaultSize, _groundGrid[1,1].transform.position.y, _groundGrid[1,1].transform.position.z - defaultSize);
	}
}
