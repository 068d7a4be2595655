/*
 * Moves its own transform along y by a speed on each CenterOn call and, after every 120 units,
 * sends the first child to the end of the sibling order 1200 units lower, making a looping column.
 * The panel center comes from the ScrollView corners and is handed to the private CenterOn.
 * Listeners on onChildCenterFinished get the new first child after each move.
 */
using UnityEngine;
using UnityEngine.Events;

public class CenterOnChild : MonoBehaviour
{
	public RectTransform ScrollView;
	public enum Movement//控件的水平滑动方式
	{
		Horizontal, //横向
		Vertical,   //纵向
	}
	private GameObject m_centeredObject;
	public GameObject centeredObject { get { return m_centeredObject; } }

	private Vector3[] m_positionV;
	private float m_distanceS;

	public OnChildCenterHandler onChildCenterFinished;

	public Movement movement = Movement.Horizontal;//滑动的控件默认为水平

	void Start()
	{
		int currentChildCount = this.transform.childCount;
		m_positionV = new Vector3[currentChildCount];
		for(int i = 0;i < currentChildCount;i++)
		{
			m_positionV[i] = this.transform.GetChild(i).transform.localPosition;
		}
	}

	
	public void Recenter()
	{
		Transform mTransform = transform;
	}



	/// <summary>
	/// Needs both target and ScrollView, else it only clears m_centeredObject. m_distanceS carries
	/// over between calls, so a speed of 40 recycles a child on every third call.
	/// </summary>
	private void CenterOn(Transform target, Vector3 panelCenter, float speed)
	{
		if (target != null && ScrollView != null)
		{
			var mPos = transform.localPosition.y+speed;
			transform.localPosition = new Vector3(transform.localPosition.x, mPos, 0);

			m_distanceS+=speed;
			if(m_distanceS>=120)
			{
				m_distanceS = 0;//重置
				//将头部子物体放置到末尾 

				var firstChild = transform.GetChild(0);

				//移动到末尾
				firstChild.SetAsLastSibling();
				// The offset is taken from the child's own y, not from the last child's position.
				var toT = firstChild.localPosition.y-1200;
				firstChild.localPosition = new Vector3(0,toT,0);
				if(onChildCenterFinished!=null)
				{
					//通知外面自己已经完成位置的更改
					onChildCenterFinished.Invoke(transform.GetChild(0).gameObject);
				}
				
			}
		}
		else
		{
			m_centeredObject = null;
		}
	}
	/// <summary>
	/// Activate the panel's constraint on the specified target z .
	/// </summary>
	public void CenterOn(Transform target, float speed)
	{
		if (ScrollView != null)
		{
			Vector3[] corners = WorldCorners;

			Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;
			CenterOn(target, panelCenter,speed);
		}
	}

	Vector3[] m_corners = new Vector3[4];

	/// <summary>
	/// Builds the ScrollView rectangle from sizeDelta around anchoredPosition3D and converts it
	/// through this object's transform, not the ScrollView's; m_corners is reused, so each read
	/// overwrites the previous result.
	/// </summary>
	Vector3[] WorldCorners
	{
		get
		{
			var t = ScrollView;
			Vector2 sizeDel = t.sizeDelta;
			float x0 = -0.5f * sizeDel.x;
			float y0 = -0.5f * sizeDel.y;
			float x1 = x0 + sizeDel.x;
			float y1 = y0 + sizeDel.y;

			Vector3[] localCorners = new Vector3[] {
				new Vector3(x0, y0),
				new Vector3(x0, y1),
				new Vector3(x1, y1),
				new Vector3(x1, y0)
			};

			var mposV3 = t.anchoredPosition3D;

			localCorners[0]+=mposV3;
			localCorners[1]+=mposV3;
			localCorners[2]+=mposV3;
			localCorners[3]+=mposV3;

			m_corners[0] = transform.TransformPoint(localCorners[0]);
			m_corners[1] = transform.TransformPoint(localCorners[1]);
			m_corners[2] = transform.TransformPoint(localCorners[2]);
			m_corners[3] = transform.TransformPoint(localCorners[3]);

			return m_corners;
		}
	}

}
