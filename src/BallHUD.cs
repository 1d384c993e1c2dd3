/*
 * Marks the ball's position for the local player. While the ball is in view and nobody holds it, a
 * ground marker sits under it. When the line from the player to the ball crosses an edge of the
 * camera's ground footprint, a screen-space icon is drawn at that crossing instead. Each Update
 * rebuilds the near-plane corners, projects them to the ground plane and tests three footprint
 * edges. The icon's tint follows the holder's team. The object switches itself on at kickoff and
 * off on every other phase change.
 */
using UnityEngine;
using UnityEngine.UI;
using NordeRex;

public class BallHUD : MonoBehaviour
{
    /// <summary>
    /// Set from outside. The sight test reads this player's position and state every frame, so it
    /// must be assigned before the first Update.
    /// </summary>
    [HideInInspector]
    public Player m_Player = null;
    [SerializeField] private Color   m_NeutralColor     = Color.white;
    [SerializeField] private Color   m_TeamAColor       = Color.white;
    [SerializeField] private Color   m_TeamBColor       = Color.white;    

    [SerializeField] private Transform m_GroundSignTransform    = null;
    [SerializeField] private Image m_HUDSignVisual              = null;

    /// <summary>
    /// Subtracted from the icon's screen position. It is one HUD size toward the side whose edge
    /// was crossed, which pulls the icon back inward. IsBallOutOfSight resets it to zero each frame
    /// before choosing a side.
    /// </summary>
    private Vector2 m_ScreenSideOffset = Vector2.zero;          //for showing the visual

    private MeshRenderer m_GroundSignVisual = null;        

    private Ball        m_Ball          = null;
    private FSMManager  m_FsmManager    = null;
    private Camera      m_Camera        = null;

    /// <summary>
    /// Near-plane corners in world space, ordered bottom right, bottom left, top right, top left.
    /// UpdateGroundClipPoints projects them in the same order, so indices 0 to 3 mean the same
    /// corner in both arrays.
    /// </summary>
    private Vector3[]   m_CameraClipPoints  = null;
    private Vector3[]   m_FloorClipPoints   = null;
    /// <summary>
    /// Icon edge length in pixels, also used as the inward offset. It is one eleventh of the screen
    /// width, about 98.2 on a 1080-pixel-wide screen.
    /// </summary>
    private float       m_HudSize;

    private InventoryManager m_InventoryManager;
    private PlayerManager m_PlayerManager;

    private void Awake()
    {
        //Get the various component / instances
        m_GroundSignVisual = GetComponentInChildren<MeshRenderer>();

        // Each singleton is dereferenced right away, so all of them must already exist when this
        // Awake runs.
        m_Camera            = Camera.main;
        m_PlayerManager     = SingletonMB<PlayerManager>.Instance;
        m_InventoryManager  = SingletonMB<InventoryManager>.Instance;
        m_InventoryManager.OnTeamColorChanged += OnTeamColorChanged;

        m_Ball              = SingletonMB<Ball>.Instance;
        m_Ball.OnBallHolderChange += OnBallHolderChange;

        m_FsmManager        = SingletonMB<FSMManager>.Instance;
        m_FsmManager.onGamePhaseChanged += OnGamePhaseChanged;

        m_HudSize = Screen.width / 11f;

        m_HUDSignVisual.rectTransform.sizeDelta = Vector2.one * m_HudSize;
    }

    private void OnTeamColorChanged(TeamColorData _Newcolor)
    {
        // Only the Team A colour follows the inventory's team colour, using its dark shade.
        SetColor(Team.A, _Newcolor.m_TeamDarkColor);
    }

    private void OnGamePhaseChanged(GamePhase _Gamephase)
    {
        // At kickoff the Team B colour is refreshed from the player manager's team B info.
        gameObject.SetActive     (_Gamephase == GamePhase.KICKOFF);

        if (_Gamephase == GamePhase.KICKOFF)
        {
            SetColor(Team.B, m_PlayerManager.m_TeamBInfos.ColorData.m_TeamDarkColor);
        }
    }

    private void OnBallHolderChange(Player _Holder, Player _LastHolder, float _YardPosition)
    {
        // A null holder means a loose ball, so the icon turns neutral. A holder on neither team
        // leaves the colour unchanged.
        if (!_Holder)
        {
            m_HUDSignVisual.color = m_NeutralColor;
            return;
        }

        if (_Holder.Team == Team.A)
            m_HUDSignVisual.color = m_TeamAColor;
        else if (_Holder.Team == Team.B)
            m_HUDSignVisual.color = m_TeamBColor;
    }

    private void Update()
    {
        bool isVisible                  = false;

        Vector3 positionInSight         = GroundPositionInSight(out isVisible);

        // Out of sight: the ground marker hides and the icon moves to the screen point of the edge
        // crossing, shifted inward by m_ScreenSideOffset.
        if (!isVisible)
        {
            m_GroundSignTransform.gameObject.SetActive  (false);

            m_HUDSignVisual.gameObject.SetActive		(true);

            Vector2 screenPosition = m_Camera.WorldToScreenPoint(positionInSight);

            m_HUDSignVisual.transform.position = screenPosition - m_ScreenSideOffset;
        }
        else if (m_Ball.Holder == null)
        {
            m_GroundSignTransform.gameObject.SetActive  (true);    
            m_HUDSignVisual.gameObject.SetActive        (false);

            m_GroundSignTransform.position              = positionInSight;
        }
        else
        {
            // In sight but held: both markers are hidden.
            m_GroundSignTransform.gameObject.SetActive  (false);
            m_HUDSignVisual.gameObject.SetActive        (false);
        }
    }

    private Vector3 GroundPositionInSight(out bool _IsInSight)
    {
        Vector3 camPos                      = m_Camera.transform.position;
        Vector3 positionInSight             = Vector3.zero;
        UpdateCameraClipPoints(camPos, m_Camera.transform.rotation, ref m_CameraClipPoints);
        UpdateGroundClipPoints(camPos, ref m_FloorClipPoints);

        // While the player is ragdolled or bumped, the off-screen result is discarded and the ball
        // counts as in sight. IsBallOutOfSight still runs first and updates the offset.
        if (IsBallOutOfSight(ref positionInSight) && m_Player.State != MoveState.Ragdoll && m_Player.State != MoveState.Bumped)
        {
            _IsInSight = false;
            return positionInSight;
        }

        _IsInSight = true;
        return m_Ball.transform.position.Flat();
    }

    private bool IsBallOutOfSight(ref Vector3 _Intersection)
    {
        float hudOffset                         = m_HudSize;
        m_ScreenSideOffset                          = Vector2.zero;

        // Edges are tried in a fixed order and the first crossing wins: bottom (corners 0–1), then
        // right (0–2), then left (1–3). The top edge is not tested. A zero vector is read as no
        // crossing.
        _Intersection                           = GetCameraGroundEdgeIntersection(m_FloorClipPoints[0], m_FloorClipPoints[1], Color.red);
        if (_Intersection != Vector3.zero)
        {
            m_ScreenSideOffset                 += Vector2.down * hudOffset;
            return true;
        }

        _Intersection                           = GetCameraGroundEdgeIntersection(m_FloorClipPoints[0], m_FloorClipPoints[2], Color.blue);
        if (_Intersection != Vector3.zero)
        {
            m_ScreenSideOffset                 += Vector2.right * hudOffset;
            return true;
        }

        _Intersection                           = GetCameraGroundEdgeIntersection(m_FloorClipPoints[1], m_FloorClipPoints[3], Color.cyan);
        if (_Intersection != Vector3.zero)
        {
            m_ScreenSideOffset                 += Vector2.left * hudOffset;
            return true;
        }

        return false;
    }

    private Vector3 GetCameraGroundEdgeIntersection(Vector3 _EdgePoint1, Vector3 _EdgePoint2, Color _SegmentColor)
    {
        Vector3 intersection                    = Vector3.zero;

        Vector3 ballFlatPosition                = m_Ball.transform.position.Flat();
        Vector3 playerFlatPosition              = m_Player.transform.position.Flat();

        // Tests the segment from the player to the ball, both flattened, against one footprint
        // edge.
        Geometry.AreLineSegmentsCrossing(_EdgePoint1, _EdgePoint2, playerFlatPosition, ballFlatPosition, out intersection);
                
        return intersection;
    }

    private void UpdateGroundClipPoints(Vector3 _CamPos, ref Vector3[] _IntoArray)
    {
        // Each corner ray from the camera is cut with the horizontal plane through the origin. The
        // loop length comes from m_CameraClipPoints, so UpdateCameraClipPoints must run first, as
        // GroundPositionInSight does.
        _IntoArray          = new Vector3[4];

        for (int i = 0; i < m_CameraClipPoints.Length; i++)
        {
            Vector3 dir     = (m_CameraClipPoints[i] - _CamPos).normalized;
            Vector3 inter;
            Geometry.LinePlaneIntersection(out inter, _CamPos, dir, Vector3.up, Vector3.zero);

            // A zero result is treated as a miss, so the reversed ray is tried to still get a
            // ground point.
            if (inter == Vector3.zero)
                Geometry.LinePlaneIntersection(out inter, _CamPos, -dir, Vector3.up, Vector3.zero);

            _IntoArray[i] = inter;
        }
    }

    private void UpdateCameraClipPoints(Vector3 _CamPosition, Quaternion _CamRotation, ref Vector3[] _IntoArray)
    {
        // Without a camera the previous corners are kept.
        if (!m_Camera)
        {
            return;
        }

        _IntoArray                      = new Vector3[4];

        // These are half-extents of the near plane. With a 60° field of view and a 0.3 near plane:
        // tan(30°) × 0.3 ≈ 0.173 high, and at a 16:9 aspect ≈ 0.308 wide.
        float halfFov                   = m_Camera.fieldOfView * 0.5f * Mathf.Deg2Rad;
        float clipPlane                 = m_Camera.nearClipPlane;

        float frustumHeight             = Mathf.Tan(halfFov) * clipPlane;
        float frustumWidth              = frustumHeight * m_Camera.aspect;

        _IntoArray[0]                   = (_CamRotation * new Vector3(frustumWidth, -frustumHeight + m_offsetBot, clipPlane)) + _CamPosition;      //bottom right
        _IntoArray[1]                   = (_CamRotation * new Vector3(-frustumWidth, -frustumHeight + m_offsetBot, clipPlane)) + _CamPosition;     //bottom left

        _IntoArray[2]                   = (_CamRotation * new Vector3(frustumWidth, frustumHeight, clipPlane)) + _CamPosition;                 //top right
        _IntoArray[3]                   = (_CamRotation * new Vector3(-frustumWidth, frustumHeight, clipPlane)) + _CamPosition;                //top left        
    }

    /// <summary>
    /// Raises the two bottom corners in camera space, moving the footprint's bottom edge up the
    /// screen. Zero keeps the true frustum edge.
    /// </summary>
    [SerializeField] private float m_offsetBot = 0;

    private void SetColor(Team _Team, Color _Color)
    {
        // Teams other than A and B are ignored.
        switch (_Team)
        {
            case Team.A:
                m_TeamAColor = _Color;
                break;
            case Team.B:
                m_TeamBColor = _Color;
                break;            
        }
    }
}
