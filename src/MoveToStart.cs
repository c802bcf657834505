/*
 * Flies an enemy from its spawn point to its formation slot, optionally first following a dive
 * path. Start reads eight P1 to P8 points from the XML text asset into waypoints1, caches the
 * parent and components, and for non-diving enemies sets canDive and starts the return at once.
 * OnEnable starts the diveIn coroutine, which picks a DOTween path by _mStates and catmull. The
 * path's OnComplete sets letMove, so Update then pulls the enemy to originalPos each frame; bonus
 * enemies are deactivated instead. OnDisable re-enables the parent's AttackEnabled unless the
 * parent's name contains "bonus".
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using UnityEngine;
using DG.Tweening;

public class MoveToStart : MonoBehaviour {

    public mState _mStates;
    public enum mState {
        diveIn, diveTop, bonus,p3, p4
    }
	/// <summary>
	/// Formation slot that tomove approaches; Update reads its position every frame while letMove
	/// is set.
	/// </summary>
	public Transform originalPos;
    /// <summary>
    /// Parent captured in Start; tomove restores it on every frame of the return.
    /// </summary>
    private Transform initParent;
    private AttackEnabled atk;
    private MoveAttack moveAttack;
    private enemyFire EnemyFire;

    private Vector3[] waypoints;
    private Vector3[] waypoints1;
    
    /// <summary>
    /// Gates the per-frame return in Update; it is set by Start for non-divers or by a path's
    /// OnComplete.
    /// </summary>
    private bool letMove;
    public bool dive;
    public bool diveP1;
    public bool catmull;
	public float speed;
    public float waitTime;
	private int m_IndexNumber;

    public TextAsset xmlRawFile;

   // Use this for initialization
   void Start () {
        string xmlData = xmlRawFile.text;
        parseXmlFile(xmlData);

        initParent = transform.parent;
        moveAttack = GetComponent<MoveAttack>();
        EnemyFire = GetComponent<enemyFire>();
        atk = transform.parent.GetComponent<AttackEnabled>();

        if (moveAttack) {
            moveAttack.enabled = false;
        }

        letMove = false;
        
        // Non-divers skip the path and head home at once. Divers other than bonus hold canDive
        // false until their path's OnComplete sets it back; bonus leaves canDive as it is.
        if (!dive) {
            atk.canDive = true;
            letMove = true;
        }
        else if (_mStates != mState.bonus) {
            atk.canDive = false;
        }
    }

    void Update () {
        if (letMove) {
            tomove();
            // Resets the facing that SetLookAt gave the enemy along its path.
            transform.rotation = Quaternion.identity;
        }
    }

    void tomove() {
        moveAttack.enabled = false;
        EnemyFire.enabled = false;
        // Reparenting on every frame pulls the enemy back under the original parent even if
        // something else moved it elsewhere mid-return.
        transform.parent = initParent;
        // MoveTowards moves at most speed * deltaTime and never overshoots; with speed 2 and
        // deltaTime 0.02 the step is 0.04 units.
        transform.position = Vector3.MoveTowards(transform.position, originalPos.position, speed * Time.deltaTime);
    }

	//Parsing the xml file
	void parseXmlFile(string xmlData){
		XmlDocument xmlDoc = new XmlDocument(); // xmlDoc is the new xml document.
		xmlDoc.Load(new StringReader(xmlData)); // load the file.
		XmlNodeList lsNode = xmlDoc.GetElementsByTagName("Data"); // array of the level nodes.
		// Only the first Data element is read; if there is none, xNode is null and the next line
		// throws.
		XmlNode xNode = lsNode.Item (0);

		// A missing P element makes SelectSingleNode return null and throws; each point's text is
		// expected to be "x,y".
		string[] p1 = xNode.SelectSingleNode("P1").InnerText.Split(new char[] {','}); 
		string[] p2 = xNode.SelectSingleNode("P2").InnerText.Split(new char[] {','}); 
		string[] p3 = xNode.SelectSingleNode("P3").InnerText.Split(new char[] {','}); 
		string[] p4 = xNode.SelectSingleNode("P4").InnerText.Split(new char[] {','}); 
		string[] p5 = xNode.SelectSingleNode("P5").InnerText.Split(new char[] {','}); 
		string[] p6 = xNode.SelectSingleNode("P6").InnerText.Split(new char[] {','}); 
		string[] p7 = xNode.SelectSingleNode("P7").InnerText.Split(new char[] {','}); 
		string[] p8 = xNode.SelectSingleNode("P8").InnerText.Split(new char[] {','}); 



		// Only the first two comma fields are used and z stays 0, so "1.5,-2" becomes (1.5, -2,
		// 0). Fewer than two fields throws, and the invariant culture requires '.' as the decimal
		// mark.
		Vector3 po1 = new Vector3 (float.Parse (p1 [0], CultureInfo.InvariantCulture), float.Parse (p1 [1], CultureInfo.InvariantCulture));
		Vector3 po2 = new Vector3 (float.Parse (p2 [0], CultureInfo.InvariantCulture), float.Parse (p2 [1], CultureInfo.InvariantCulture));
		Vector3 po3 = new Vector3 (float.Parse (p3 [0], CultureInfo.InvariantCulture), float.Parse (p3 [1], CultureInfo.InvariantCulture));
		Vector3 po4 = new Vector3 (float.Parse (p4 [0], CultureInfo.InvariantCulture), float.Parse (p4 [1], CultureInfo.InvariantCulture));
		Vector3 po5 = new Vector3 (float.Parse (p5 [0], CultureInfo.InvariantCulture), float.Parse (p5 [1], CultureInfo.InvariantCulture));
		Vector3 po6 = new Vector3 (float.Parse (p6 [0], CultureInfo.InvariantCulture), float.Parse (p6 [1], CultureInfo.InvariantCulture));
		Vector3 po7 = new Vector3 (float.Parse (p7 [0], CultureInfo.InvariantCulture), float.Parse (p7 [1], CultureInfo.InvariantCulture));
		Vector3 po8 = new Vector3 (float.Parse (p8 [0], CultureInfo.InvariantCulture), float.Parse (p8 [1], CultureInfo.InvariantCulture));






		waypoints1 = new Vector3[]{po1,po2,po3,po4,po5,po6,po7,po8};

		}

    private void OnEnable() {
        if (dive) {
            StartCoroutine("diveIn");
        }
    }

    /// <summary>
    /// In Unity, OnEnable runs before Start, but the first wait always gives Start time to run
    /// first. By the time the path starts, waypoints1 and atk are assigned.
    /// </summary>
    IEnumerator diveIn() {
        yield return new WaitForSeconds(waitTime);
        if (_mStates == mState.diveIn) {
            // If catmull is false or diveP1 is true, no path runs, so letMove stays false and the
            // enemy stays where it is.
            if (catmull && !diveP1) {
                // SetSpeedBased turns the second DOPath argument into units per second, so speed
                // sets the pace and not the duration. OnComplete hands control to tomove.
                transform.DOPath(waypoints1, speed, PathType.CatmullRom, PathMode.TopDown2D, 7).SetOptions(false, AxisConstraint.None, AxisConstraint.Z).SetLookAt(0.001f, Vector3.forward, Vector3.right).SetEase(Ease.Linear).SetSpeedBased().OnComplete(() => {
                    letMove = true;
                    dive = false;
                    atk.canDive = true;
                });
            }
        }
    
        if (_mStates == mState.diveTop) {
            Vector3[] wp1 = new Vector3[] {
                                            new Vector3(-0.2609292f, 3.919203f, 0), new Vector3(-2.04816f, 3.243565f, 0), new Vector3(-2.333662f, 2.140327f, 0), new Vector3(-1.939665f, 1.040725f, 0), new Vector3(-0.8043157f, 0.5526202f, 0), new Vector3(0.2073871f, 1.859318f, 0), new Vector3(-0.8168386f, 2.611166f, 0)
            };

            Vector3[] wp2 = new Vector3[] {
                new Vector3(0.2609292f, 3.919203f, 0), new Vector3(2.04816f, 3.243565f, 0), new Vector3(2.333662f, 2.140327f, 0), new Vector3(1.939665f, 1.040725f, 0), new Vector3(0.8043157f, 0.5526202f, 0), new Vector3(-0.2073871f, 1.859318f, 0), new Vector3(0.8168386f, 2.611166f, 0)
            };

            // wp2 is wp1 with every x negated, so catmull only picks which side the loop mirrors
            // to. Both calls use the CatmullRom path type.
            if (catmull) {
                    transform.DOPath(wp1, 2.8f, PathType.CatmullRom, PathMode.TopDown2D, 7).SetOptions(false, AxisConstraint.None, AxisConstraint.Z).SetLookAt(0.001f, Vector3.forward, Vector3.right).SetEase(Ease.Linear).SetSpeedBased().OnComplete(() => {
                        letMove = true;
                        dive = false;
                        atk.canDive = true;
                    });
                
            }
            else {
                    transform.DOPath(wp2, 2.8f, PathType.CatmullRom, PathMode.TopDown2D, 7).SetOptions(false, AxisConstraint.None, AxisConstraint.Z).SetLookAt(0.001f, Vector3.forward, Vector3.right).SetEase(Ease.Linear).SetSpeedBased().OnComplete(() => {
                        letMove = true;
                        dive = false;
                        atk.canDive = true;
                    });
                
            }
        }
        else if (_mStates == mState.bonus) {
            Vector3[] wp1 = new Vector3[] {
                new Vector3(-1.415221f, 1.745621f, 0), new Vector3(-0.3232253f, 1.181574f, 0), new Vector3(0.7101097f, 1.686961f, 0), new Vector3(-0.2059034f, 2.102099f, 0), new Vector3(-1.031669f, 2.269058f, 0), new Vector3(-1.198627f, 1.055228f, 0), new Vector3(2.482922f, 0.1329916f, 0)
            };
            // Bonus enemies leave by deactivating instead of returning to formation, which
            // triggers OnDisable.
            if (catmull) {
                transform.DOPath(wp1, 2.8f, PathType.CatmullRom, PathMode.TopDown2D, 7).SetOptions(false, AxisConstraint.None, AxisConstraint.Z).SetLookAt(0.001f, Vector3.forward, Vector3.right).SetEase(Ease.InOutSine).SetSpeedBased().OnComplete(() => {
                    gameObject.SetActive(false);
                });
            }
        }
        // The tweens run on their own, so the coroutine can end here without waiting for them.
        yield return 0;
    }

    private void OnDisable() {
       
        if(transform.parent != null) {
            // The check on the parent's name keeps bonus groups from having their AttackEnabled
            // switched on.
            if (!transform.parent.name.Contains("bonus")) {
                atk.enabled = true;
            }
        }
        
    }

}
