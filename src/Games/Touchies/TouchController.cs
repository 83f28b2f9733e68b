/*
 * Singleton that reads mouse button 0 or the first touch each frame and sorts the gesture into
 * Tap, Flick or Swipe using TouchParam thresholds. TouchStart resets state, Touching accumulates
 * time and may settle on Tap or Swipe early, and TouchUp makes the final call and computes the
 * flick angle and range or the swipe range and direction. The getters are read on the release
 * frame, since the next frame with no input resets everything. Positions come from
 * Input.mousePosition in both the mouse and the touch paths.
 */
using UnityEngine;

namespace Games.Touchies
{
    public class TouchController : SingletonMonoBehaviour<TouchController>
    {
        public enum TouchType
        {
            None,
            Tap,
            Flick,
            Swipe
        }


        [SerializeField]    private TouchParam      m_TouchParam;

        private float       m_TouchTime;

        private Vector2     m_TouchStartPosition;
        private Vector2     m_TouchSwipePosition;
        private Vector2     m_TouchEndPosition;

        private TouchType   m_TouchType;
        /// <summary>
        /// Copy of the result taken at release; Update uses it to clear a Tap or Flick on the next
        /// frame.
        /// </summary>
        private TouchType   m_CurrTouchType;

        private Vector2     m_SwipeRange;
        private Vector2     m_SwipeDir;

        private Vector2     m_FlickRange;
        private float       m_FlickAngle;

        private bool        m_IsResetParam;

        void Update()
        {
            // Clears last frame's Tap or Flick before new input is read; a Swipe survives this
            // step.
            switch (m_CurrTouchType)
            {
                case TouchType.Tap:
                    ResetParam();
                    break;
                    
                case TouchType.Flick:
                    ResetParam();
                    break;
                    
                case TouchType.Swipe:
                    break;
            }

            // The order matters: a held mouse button and a Began touch also count as touching, so
            // the down check must come first.
            if (IsTouchDown())
            {
                TouchStart();
            }
            else if (IsTouching())
            {
                Touching();
            }
            else if (IsTouchUp())
            {
                TouchUp();
            }
            else
            {
                // A frame with no input at all resets every result, including a Swipe.
                ResetParam();
            }
        }

        public bool IsTouch()
        {
            return (IsTouchDown() || IsTouching() || IsTouchUp());
        }

        public bool IsTouchDown()
        {
            return (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began));
        }

        public bool IsTouching()
        {
            return (Input.GetMouseButton(0) || (Input.touchCount > 0 && Input.touches[0].phase != TouchPhase.Ended && Input.touches[0].phase != TouchPhase.Canceled));
        }

        public bool IsTouchUp()
        {
            return (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled)));
        }

        private void ResetParam()
        {
            m_TouchTime         = 0.0f;

            m_TouchType         = TouchType.None;
            m_CurrTouchType     = TouchType.None;

            m_TouchStartPosition= m_TouchSwipePosition  = m_TouchEndPosition    = new Vector2();
            m_SwipeRange        = m_FlickRange          = new Vector2();
            m_SwipeDir          = new Vector2();
            m_FlickAngle        = 0.0f;
        }

        private void TouchStart()
        {
            m_TouchTime = 0.0f;

            m_TouchType = m_CurrTouchType = TouchType.None;

            // The swipe anchor starts at the press point, and later distances are measured from
            // it.
            m_TouchStartPosition = m_TouchEndPosition = m_TouchSwipePosition = Input.mousePosition;

            m_SwipeRange = Vector2.zero;
            m_FlickRange = Vector2.zero;
            m_FlickAngle = 0.0f;
            m_SwipeDir = Vector2.zero;
        }

        private void Touching()
        {
            m_TouchTime += Time.deltaTime;
            m_TouchEndPosition = Input.mousePosition;

            if (m_TouchType == TouchType.None)
            {
                // Inside the flick window, only a drag longer than the swipe threshold is decided
                // early; once Swipe is set, the release can no longer become a Flick.
                if (m_TouchTime < m_TouchParam.FlickMaxTime)
                {
                    float dis = Vector2.Distance(m_TouchEndPosition, m_TouchSwipePosition);

                    // Only the vector's length counts: a SwipeMinRange of (30, 40) requires more
                    // than 50 pixels.
                    if (m_TouchParam.SwipeMinRange.magnitude < dis)
                    {
                        m_TouchType = TouchType.Swipe;
                    }
                }
                else
                {
                    // Unity's Vector2 equality is approximate, so Tap here means the pointer
                    // stayed on its start point.
                    if (m_TouchStartPosition == m_TouchEndPosition)
                    {
                        m_TouchType = TouchType.Tap;
                    }
                    else if (m_TouchStartPosition != m_TouchEndPosition)
                    {
                        m_TouchType = TouchType.Swipe;
                    }
                }
            }
        }

        private void TouchUp()
        {
            m_TouchTime += Time.deltaTime;

            m_TouchEndPosition = Input.mousePosition;

            // A press held past the flick window without a decision is treated as a Swipe.
            if ((m_TouchType == TouchType.None) && (m_TouchParam.FlickMaxTime < m_TouchTime))
            {
                m_TouchType = TouchType.Swipe;
            }

            switch (m_TouchType)
            {
                case TouchType.None:
                    {
                        if (m_TouchTime < m_TouchParam.FlickMaxTime)
                        {
                            float dis = Vector2.Distance(m_TouchEndPosition, m_TouchSwipePosition);

                            // With FlickMaxTime 0.3 and a FlickMinRange magnitude of 50, releasing
                            // after 0.15 s and 80 pixels gives a Flick. A short release that left
                            // its start point but moved less than that stays None.
                            if ((m_TouchParam.FlickMinRange.magnitude < dis) &&
                                (m_TouchTime <= m_TouchParam.FlickMaxTime))
                            {
                                m_TouchType = TouchType.Flick;
                            }
                            else if ((m_TouchParam.SwipeMinRange.magnitude < dis) &&
                                (m_TouchParam.FlickMaxTime < m_TouchTime))
                            {
                                m_TouchType = TouchType.Swipe;
                            }
                            else if (m_TouchStartPosition == m_TouchEndPosition)
                            {
                                m_TouchType = TouchType.Tap;
                            }
                        }
                        else
                        {
                            // This branch is reached only when the touch time equals FlickMaxTime
                            // exactly.
                            if (m_TouchStartPosition == m_TouchEndPosition)
                            {
                                m_TouchType = TouchType.Tap;
                            }
                            else if (m_TouchStartPosition != m_TouchEndPosition)
                            {
                                m_TouchType = TouchType.Swipe;
                            }
                        }
                    }
                    break;
            }
            m_CurrTouchType = m_TouchType;

            switch (m_TouchType)
            {
                case TouchType.Flick:
                    {
                        float dis = Vector2.Distance(m_TouchEndPosition, m_TouchSwipePosition);
                        m_FlickRange.x = m_TouchEndPosition.x - m_TouchSwipePosition.x;
                        m_FlickRange.y = m_TouchEndPosition.y - m_TouchSwipePosition.y;
                        // The angle is in degrees from the screen's x axis, counter-clockwise with
                        // y up: a range of (10, 10) gives 45 and (-10, 0) gives 180.
                        float rad = Mathf.Atan2(m_FlickRange.y, m_FlickRange.x);
                        m_FlickAngle = Mathf.Rad2Deg * rad;
                        m_TouchSwipePosition = m_TouchEndPosition;
                    }
                    break;

                case TouchType.Swipe:
                    {
                        float dis = Vector2.Distance(m_TouchEndPosition, m_TouchSwipePosition);
                        // A Swipe decided by time alone, with movement under the threshold, keeps
                        // a zero range and direction.
                        if ((0.0f < dis) && m_TouchParam.SwipeMinRange.magnitude < dis)
                        {
                            m_SwipeRange.x = m_TouchEndPosition.x - m_TouchSwipePosition.x;
                            m_SwipeRange.y = m_TouchEndPosition.y - m_TouchSwipePosition.y;
                            // A range of (30, 40) gives the direction (0.6, 0.8).
                            m_SwipeDir = m_SwipeRange.normalized;
                            m_TouchSwipePosition = m_TouchEndPosition;
                        }
                    }
                    break;
            }
        }

        public float GetTouchTime()
        {
            return m_TouchTime;
        }

        public float GetFlickAngle()
        {
            return m_FlickAngle;
        }

        public Vector2 GetFlickRange()
        {
            return m_FlickRange;
        }

        public Vector2 GetSwipeDirection()
        {
            return m_SwipeDir;
        }

        public Vector2 GetSwipeRange()
        {
            return m_SwipeRange;
        }

        public void UpdateTouchStartPosition()
        {
            // Moves the start point and the distance anchor to the current pointer, so later Tap
            // and distance checks measure from here.
            m_TouchStartPosition = m_TouchSwipePosition = Input.mousePosition;
        }
    }
}
