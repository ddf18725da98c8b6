/*
 * Keeps the players of one category or group in a doubly linked list sorted by ascending priority
 * value, and caps how many it holds. A larger value sits nearer the tail, and the tail is the one
 * displaced: Check refuses a newcomer ranked above the tail when the list is full, and Add stops
 * the tail to make room. Each node must get its player through Initialize before the list is
 * walked again, because node priority and Stop both read that player.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SoundControl
{
    public class SoundPlayerList
    {
        public class Data
        {
            public Data prevPlayer { get; private set; }
            public Data nextPlayer { get; private set; }

            private SoundPlayer m_player;

            public Data()
            {
                prevPlayer = null;
                nextPlayer = null;
            }

            public void Initialize(SoundPlayer player)
            {
                m_player = player;
            }

            /// <summary>
            /// Splices the neighbours around this node but leaves its own links set;
            /// SoundPlayerList.Remove moves root and tail first.
            /// </summary>
            public void Remove()
            {
                if (prevPlayer != null)
                {
                    prevPlayer.nextPlayer = this.nextPlayer;
                }

                if (nextPlayer != null)
                {
                    nextPlayer.prevPlayer = this.prevPlayer;
                }
            }

            public void Stop()
            {
                m_player.Stop();
            }

            /// <summary>
            /// Used only to append after the tail, so it does not link the new node to any
            /// following node.
            /// </summary>
            public void AddNextPlayer(Data player)
            {
                this.nextPlayer = player;
                player.prevPlayer = this;
            }

            /// <summary>
            /// Inserts the given node between this node and its predecessor and fixes both sides.
            /// </summary>
            public void AddPrevPlayer(Data player)
            {
                player.prevPlayer = this.prevPlayer;

                if (player.prevPlayer != null)
                {
                    player.prevPlayer.nextPlayer = player;
                }

                player.nextPlayer = this;
                this.prevPlayer = player;
            }

            public int priority
            {
                get
                {
                    return m_player.priority;
                }
            }
        }

        private int         m_playerLimit;        // 発音数制限数
        private Data        m_root;               // リストの先頭要素
        private Data        m_tail;               // リストの最後要素

        private int m_playerCount;

        public SoundPlayerList(int playerLimit)
        {
            m_playerLimit = playerLimit;
        }

        /// <summary>
        /// 登録可能なチェック
        /// </summary>
        /// <param name="priority"></param>
        /// <returns></returns>
        public bool Check(int priority)
        {
            // When the list is full, a priority above the tail's, or any when there is no tail, is
            // rejected; an equal or lower one is accepted and displaces the tail.
            if (m_playerCount == m_playerLimit)
            {
                if (m_tail == null || priority > m_tail.priority)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// プレイヤーの追加
        /// </summary>
        /// <param name="priority"></param>
        /// <returns></returns>
        public Data Add(int priority)
        {
            Data data  = null;

            // 発音数の制限チェック
            if (m_playerCount == m_playerLimit)
            {
                // The tail is stopped here and m_tail moves back one node, but the count is not
                // lowered in this method.
                Data tail = m_tail;

                if (tail != null)
                {
                    m_tail = tail.prevPlayer;
                    tail.Stop();
                }
            }

            if (m_root == null)
            {
                m_root = new Data();
                m_tail = m_root;
                data = m_root;

                m_playerCount++;
            }
            else
            {
                data = new Data();

                m_playerCount++;

                // prev starts as null because the root has no predecessor; the loop runs at least
                // once, so prev holds the last node if no insertion point is found.
                Data next = m_root;
                Data prev = m_root.prevPlayer;

                while (next != null)
                {
                    // The new node goes before the first node with an equal or higher value, so
                    // among equals the newest comes first. Example: values 1, 3, 5 and a new 3
                    // give 1, 3 (new), 3, 5.
                    if (priority <= next.priority)
                    {
                        next.AddPrevPlayer(data);
                        break;
                    }

                    prev = next;
                    next = next.nextPlayer;
                }

                if (next == null)
                {
                    prev.AddNextPlayer(data);
                    m_tail = data;
                }

                // Inserting before the root makes the new node the head.
                if (data.nextPlayer == m_root )
                {
                    m_root = data;
                }
            }

            return data;

        }

        /// <summary>
        /// プレイヤーの削除
        /// </summary>
        /// <param name="data"></param>
        public void Remove( Data data)
        {
                // Root and tail are moved off the node before it is spliced out.
                if (m_root == data)
                {
                    m_root = data.nextPlayer;
                }

                if (m_tail == data)
                {
                    m_tail = m_tail.prevPlayer;
                }

                data.Remove();

            // The count drops by one on every call, so each node must be removed only once.
            m_playerCount--;
        }


    }
}
