/*
 * Moves the player piece along a board route chosen from the dice total. OnDecide (from dice
 * faces) or MoveSet (from a given value) asks the field map for every route reachable in that many
 * steps. It may then randomly unreserve some route ends, turns on route selection and opens the
 * remaining-steps dialog. After SetSelectedPanel stores the chosen end panel, ExecuteUpdater walks
 * that route back from its end into a position list, hands it to the piece, and waits until the
 * piece's move-end callback clears the selected panel. Initialize must run first, because the
 * route data, selected panel and piece are shared by all these calls.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using App;
using MasterData;

/// <summary>
/// すごろくプレイヤールート移動コントローラー
/// </summary>
public class GameSugorokuPlayerRouteMoveController : MonoBehaviour, IGameSceneTask
    , ISugorokuDiceEventDecide
    , ISugorokuLightOffGridForTutorial
{
// メンバ変数
    PlayerPiece m_PlayerPiece;

    /// <summary>
    /// Routes found for the latest step value; each entry holds its end panel and the
    /// reverse-linked steps leading to it. OnDecide and MoveSet rebuild it, and ExecuteUpdater and
    /// the tutorial highlighting read it.
    /// </summary>
    Grid.GridRouteDataList m_CurrentRouteData;

    /// <summary>
    /// End panel picked by the player. While it is non-null a move is pending or running;
    /// OnPlayerMoveComplete resets it to null.
    /// </summary>
    GridPanel m_selectedPanel;

    public bool IsMoveing;

// メンバ関数
    /// <summary>
    /// Initialize
    /// </summary>
    public void Initialize(PlayerPiece player) {

        m_PlayerPiece = player;
        // ExecuteUpdater's final wait loop can only finish because of this hook, since that loop
        // ends only when the selected panel is cleared.
        m_PlayerPiece.OnMoveEnd = OnPlayerMoveComplete;

        IsMoveing = false;

        return;
    }
    
    public IEnumerator ExecuteUpdater() {
        // With no chosen panel there is nothing to move, so the task ends at once.
        if (m_selectedPanel == null) {
            yield break;
        }

        GridPanel targetPanel = m_selectedPanel;

        List<Grid.GridRouteReverseLinkData> tail = null;

        GridPanel tailPanel = null;

        // Finds and marks the route whose end is the selected panel, and unreserves the end panel
        // of every route, including the selected one, so no destination stays highlighted during
        // the move.
        for (int i=0; i < m_CurrentRouteData.RouteList.Count; ++i) {
            if (m_CurrentRouteData.RouteList[i].TailGridPanel == targetPanel) {
                tail = m_CurrentRouteData.RouteList[i].Routes;
                m_CurrentRouteData.RouteList[i].TailGridPanel.Mark();
                tailPanel = m_CurrentRouteData.RouteList[i].TailGridPanel;
            }
            m_CurrentRouteData.RouteList[i].TailGridPanel.Reserve(false);
        }

        List<Vector2i> positionList = new List<Vector2i>();

        bool isForceStop = false;

        // Walks the reverse links from the route end toward the start, collecting positions
        // end-first. The loop stops at the link with no parent, so that starting link's panel is
        // not added.
        Grid.GridRouteReverseLinkData link = tail[0];
        while (link.ParentLink != null) {
            GridPanel linkPanel = link.GridPanelObject;

            // When a panel must halt the piece, everything collected so far (the part beyond it)
            // is discarded. For example, with ends E, D, C, B before start A and C a force-stop
            // panel, the list becomes E, D, then is cleared to C, B, which is reversed to B, C, so
            // the piece stops on C.
            bool clear = false;
            if (!clear) {
                // While a stop item is active, a station whose city is one of the board's
                // destination cities halts the piece.
                if (App.SingletonMonoBehaviour<BoardItemManager>.Instance.IsJustStopItem) {
                    if (linkPanel.Data.type == GridType.Station) {
                        MasterCityData cityData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCityData(linkPanel.Data.eventParamId);

                        if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.IsDistinationCity(cityData.Id) == true) {
                            clear = true;
                        }
                    }
                }
            }
            
            if (!clear) {
                // A force-stop panel also halts the piece and makes the move report a forced stop.
                if (linkPanel.IsForceStop) {
                    isForceStop = true;
                    clear = true;
                }
            }

            if (clear) {
                positionList.Clear();
            }

            positionList.Add(linkPanel.Data.pos);

            link = link.ParentLink;
        }
        
        // Before reversing, the first entry is the panel where the piece will finish, and that is
        // the position given to LilizabethController.
        Vector2i currentPos = new Vector2i(positionList[0].x, positionList[0].y);
        LilizabethController lz = SingletonMonoBehaviour<LilizabethController>.Instance;
        lz.SetPlayerCurrentPosition(currentPos);

        // Reversed so the piece travels from the start toward the destination.
        positionList.Reverse();

        // When the selected destination is itself a force-stop panel, landing there is not
        // reported as a forced stop.
        if (targetPanel.IsForceStop) {
            isForceStop = false;
        }

        m_PlayerPiece.GoToRoute(positionList, isForceStop);

        // Waits for OnPlayerMoveComplete to clear the selected panel before unmarking the chosen
        // end panel.
        while (m_selectedPanel != null) {
            yield return null;
        }

        if ( tailPanel != null ) {
            tailPanel.UnMark();
        }

        IsMoveing = false;

        yield break;
    }

    /// <summary>
    /// Sums every die face and doubles the total while the double item is active, so faces 3 and 4
    /// with the item give 14. It then sets up route choice the same way MoveSet does.
    /// </summary>
    public void OnDecide(List<int> values) {
        Debug.Log("OnDecideDice!!");

        SingletonMonoBehaviour<MissionManager>.Instance.AddCount_DiceShrow();

        int diceVal = 0;

        for (int i = 0; i < values.Count; i++) {
            diceVal += values[i];
        }

        if (App.SingletonMonoBehaviour<BoardItemManager>.Instance.IsDoubleNumItem) {
            diceVal *= 2;
        }

        m_CurrentRouteData = App.SingletonMonoBehaviour<FieldMapController>.Instance.CheckRouteData(
            m_PlayerPiece.Position.x
            , m_PlayerPiece.Position.y
            , diceVal
            , GridPanel.ReserveTypes.DEFAULT
            );

        // With the half-choices item, the count minus half (rounded down, at least one) of the
        // routes, chosen at random, lose their reservation. Five routes keep 2 and lose 3. With a
        // single route, 1/2 is 0 and is raised to 1, so none is removed.
        if (App.SingletonMonoBehaviour<BoardItemManager>.Instance.IsChoicesHalfItems) {
            List<int> activeList = new List<int>();

            for (int i=0; i<m_CurrentRouteData.RouteList.Count; i++) {
                activeList.Add(i);
            }

            int numHalfRoute = m_CurrentRouteData.RouteList.Count / 2;
            if (numHalfRoute <= 0) numHalfRoute = 1;

            for (int i=0; i<m_CurrentRouteData.RouteList.Count - numHalfRoute ; i++) {
                // Picking from the remaining indices and then removing the pick keeps a route from
                // being chosen twice.
                int targetNum = activeList.ElementAt(UnityEngine.Random.Range(0, activeList.Count));

                m_CurrentRouteData.RouteList[targetNum].TailGridPanel.Reserve(false);

                activeList.Remove(targetNum);
            }
        }

        App.SingletonMonoBehaviour<FieldMapController>.Instance.ActiveRouteSelect();

        m_PlayerPiece.LeftStepCount = diceVal;
        LeftStepDialog.OpenParameter param = new LeftStepDialog.OpenParameter();
        // Both callbacks are lambdas, so the dialog reads the current screen position and
        // remaining step count each time it asks rather than a fixed snapshot.
        param.TargetPos2DCallback = () => { return GameCameraControllerUtil.GetPlayerOverheadScreenPosition(); };
        param.LeftStepCallback = () => { return m_PlayerPiece.LeftStepCount; };
        DialogParameter.OpenParameter param2 = new DialogParameter.OpenParameter(
                string.Empty, string.Empty
                , null, param
                , TextAnchor.UpperCenter
                );

        SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.LeftStep, null, param2, false);

        IsMoveing = false;
        return;
    }

    /// <summary>
    /// Sets up route choice like OnDecide but with a given step value: no mission count, no
    /// doubling, and IsMoveing ends up true.
    /// </summary>
    public void MoveSet(int diceValue) {
        m_CurrentRouteData = App.SingletonMonoBehaviour<FieldMapController>.Instance.CheckRouteData(
              m_PlayerPiece.Position.x
            , m_PlayerPiece.Position.y
            , diceValue
            , GridPanel.ReserveTypes.DEFAULT
            );

        if (App.SingletonMonoBehaviour<BoardItemManager>.Instance.IsChoicesHalfItems) {
            List<int> activeList = new List<int>();

            for (int i=0; i<m_CurrentRouteData.RouteList.Count; i++) {
                activeList.Add(i);
            }

            int numHalfRoute = m_CurrentRouteData.RouteList.Count / 2;
            if (numHalfRoute <= 0) numHalfRoute = 1;

            for (int i=0; i<m_CurrentRouteData.RouteList.Count - numHalfRoute ; i++) {
                int targetNum = activeList.ElementAt(UnityEngine.Random.Range(0, activeList.Count));

                m_CurrentRouteData.RouteList[targetNum].TailGridPanel.Reserve(false);

                activeList.Remove(targetNum);
            }
        }

        App.SingletonMonoBehaviour<FieldMapController>.Instance.ActiveRouteSelect();

        m_PlayerPiece.LeftStepCount = diceValue;
        LeftStepDialog.OpenParameter param = new LeftStepDialog.OpenParameter();
        param.TargetPos2DCallback = () => { return GameCameraControllerUtil.GetPlayerOverheadScreenPosition(); };
        param.LeftStepCallback = () => { return m_PlayerPiece.LeftStepCount; };
        DialogParameter.OpenParameter param2 = new DialogParameter.OpenParameter(
                string.Empty, string.Empty
                , null, param
                , TextAnchor.UpperCenter
                );

        SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.LeftStep, null, param2, false);

        IsMoveing = true;
    }
    
    public void SetSelectedPanel(GridPanel panel) {
        m_selectedPanel = panel;
    }
    
    void OnPlayerMoveComplete(CharacterPieceBase player, bool isForceStop) {
        m_selectedPanel = null;
    }

    public Vector2i GetPlayerPosition()
    {
        // Returns (0, 0) until Initialize has supplied a piece.
        Vector2i pos = new Vector2i(0, 0);

        if (m_PlayerPiece != null) pos = m_PlayerPiece.Position;

        return pos;
    }

    /// <summary>
    /// Unreserves every route end except the one at pos, leaving only that destination selectable
    /// for a tutorial step. It does nothing before any route data exists.
    /// </summary>
    public void OnLightOffGridForTutorial(Vector2i pos)
    {
        if (m_CurrentRouteData == null) {
            return;
        }

        for (int i = 0; i < m_CurrentRouteData.RouteList.Count; i++)
        {
            if (m_CurrentRouteData.RouteList[i].TailGridPanel.Data.pos.x == pos.x)
            {
                if (m_CurrentRouteData.RouteList[i].TailGridPanel.Data.pos.y == pos.y)
                {
                    continue;
                }
            }
            m_CurrentRouteData.RouteList[i].TailGridPanel.Reserve(false);
        }
    }
}
