/*
 * A floating touch joystick. Pressing moves the knob to the touch point and records it as the
 * centre. Dragging moves the knob up to MovementRange pixels away on the enabled axes and writes
 * the normalized offset to cross-platform virtual axes, and releasing snaps the knob back and
 * zeroes them. Start must run first so that joyRect and the axes exist.
 */
using UnityEngine;
using UnityEngine.UI;


namespace UnityStandardAssets.CrossPlatformInput
{
	public class JoystickPos : MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler,
				UnityEngine.EventSystems.IPointerUpHandler, UnityEngine.EventSystems.IDragHandler
	{

		public RectTransform touchArea;
		public Transform joystick;
		public UnityEngine.RectTransform joyRect;
				public int MovementRange = 100;
				public string horizontalAxisName = "Horizontal";              // The name given to the horizontal axis for the cross platform input
				public string verticalAxisName = "Vertical";                  // The name given to the vertical axis for the cross platform input
				public AxisOption axesToUse = AxisOption.Both;          // The options for the axes that the still will use
		/// <summary>
		/// Screen position of the knob at press time; every drag offset and axis value is measured
		/// from here.
		/// </summary>
		Vector3 m_StartPos;
		bool m_UseX;                            // Toggle for using the x axis
		bool m_UseY;                            // Toggle for using the Y axis
		CrossPlatformInputManager.VirtualAxis m_HorizontalVirtualAxis;          // Reference to the joystick in the cross platform input
		CrossPlatformInputManager.VirtualAxis m_VerticalVirtualAxis;            // Reference to the joystick in the cross platform input

		void Start() {

			touchArea = gameObject.GetComponent<RectTransform>();

			// joyRect is the knob's own RectTransform, so OnPointerDown moves the knob itself.
			joyRect = joystick.GetComponent<RectTransform>();

			if (m_HorizontalVirtualAxis == null)
						CreateVirtualAxes ();

		}

		public enum AxisOption
				{
						Both,                               // Use both
						OnlyHorizontal,                     // Only horizontal
						OnlyVertical                        // Only vertical
				}

		public void calcPos() {

			m_StartPos = new Vector3(joyRect.position.x, joyRect.position.y, joyRect.position.z);

		}


		public void UpdateVirtualAxes(Vector3 value)
				{
					// Both outputs work out to (value - start) / MovementRange. For example, a
					// knob 50 pixels right and 30 pixels down with a range of 100 yields
					// horizontal 0.5 and vertical -0.3. The sign flip on y and the negation of x
					// undo the start-minus-value order.
					var delta = m_StartPos - value;
					delta.y = -delta.y;
					delta /= MovementRange;
					if (m_UseX)
						m_HorizontalVirtualAxis.Update (-delta.x);

					if (m_UseY)
						m_VerticalVirtualAxis.Update (delta.y);
				}


				void CreateVirtualAxes()
				{
					// set axes to use
					m_UseX = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyHorizontal);
					m_UseY = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyVertical);

					// create new axes based on axes to use
					if (m_HorizontalVirtualAxis == null && m_UseX) {
						// Any axis already registered under this name is removed first, so the new
						// axis replaces it rather than clashing with it.
						CrossPlatformInputManager.UnRegisterVirtualAxis (horizontalAxisName);

						m_HorizontalVirtualAxis = new CrossPlatformInputManager.VirtualAxis (horizontalAxisName);
						CrossPlatformInputManager.RegisterVirtualAxis (m_HorizontalVirtualAxis);

					} 
					
					if (m_VerticalVirtualAxis == null && m_UseY) {
						CrossPlatformInputManager.UnRegisterVirtualAxis (verticalAxisName);

						m_VerticalVirtualAxis = new CrossPlatformInputManager.VirtualAxis (verticalAxisName);
						CrossPlatformInputManager.RegisterVirtualAxis (m_VerticalVirtualAxis);

					}
				}


		public void OnDrag(UnityEngine.EventSystems.PointerEventData data)
		{



			Vector3 newPos = Vector3.zero;

			if (m_UseX)
			{
				// The cast truncates toward zero before clamping; for example, an offset of 150.7
				// becomes 150 and then 100.
				int delta = (int)(data.position.x - m_StartPos.x);
				delta = Mathf.Clamp(delta, - MovementRange, MovementRange);
				newPos.x = delta;
			}

			if (m_UseY)
			{
				int delta = (int)(data.position.y - m_StartPos.y );
				delta = Mathf.Clamp(delta, -MovementRange, MovementRange);
				newPos.y = delta;
			}
			// z keeps the start value because newPos.z is never set.
			joystick.position = new Vector3(m_StartPos.x + newPos.x, m_StartPos.y + newPos.y, m_StartPos.z + newPos.z);
			UpdateVirtualAxes(joystick.position);
			
		}
		
		public void OnPointerUp(UnityEngine.EventSystems.PointerEventData data)
		{

			joystick.position = m_StartPos;
			// Passing the start position gives a zero delta, so both axes read 0 after release.
			UpdateVirtualAxes(m_StartPos);

		}

		public void OnPointerDown(UnityEngine.EventSystems.PointerEventData data) { 

		if (Application.isEditor) {

			joyRect.position = new Vector3 (Input.mousePosition.x, Mathf.Abs (Input.mousePosition.y), joyRect.localPosition.z);

		} else {

			//change the joystick position
			joyRect.position = new Vector3 (data.position.x, Mathf.Abs (data.position.y), joyRect.localPosition.z);

		}

		// update the joystick position to show on the screen
		joystick.gameObject.SetActive (true);

		// This must follow the repositioning so that the new touch point becomes the drag centre.
		calcPos ();



		}
		

	}
}
