/*
 * Tests PageControlManage, the pager of the IF 6.1 face search, against an in-memory server that
 * splits hits into time sections and pages each section by four. Fetch replays the page's request
 * loop for one display page. It calls NotifyToSendReq, asks the fake server for the pager's start
 * time and page, adds a section when the pager flags it, and takes the hits GetAddCount and
 * GetAddType select, until the pager needs no more requests. Pages going forward collect hits in a
 * list and pages going back use a stack, so both come out in ascending order.
 */
using System.Collections.Generic;
using System.Linq;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using Xunit;

namespace CALRIVEX.control.GUI.FMPanel.Tests
{
    /// <summary>
    /// The IF 6.1 face search pager: a face server that searches section by section (fake, in
    /// memory) answered the way the face search page's request loop asks.
    /// </summary>
    public class PageControlManageTests
    {
        /// <summary>
        /// Used both as the fake server's page size and as the page size given to AddPageContItem.
        /// </summary>
        private const int PageSize = 4;

        /// <summary>A section: its hits (numbered through all sections), period and end flag.</summary>
        private class Sect
        {
            /// <summary>
            /// Index of the section's first hit, counted across all sections.
            /// </summary>
            public int First;
            public int Count;
            public string Start;
            public string End;
            public bool Last;
        }

        private class FakeServer
        {
            public readonly List<Sect> Sects = new List<Sect>();
            /// <summary>
            /// Each request is logged as "start#page", so tests can check which sections were asked
            /// for in which order.
            /// </summary>
            public readonly List<string> Requests = new List<string>();

            public FakeServer Add(int count, string start, string end, bool last)
            {
                // Sections number their hits one after another: sections of 6, 0 and 5 hits start
                // at 0, 6 and 6.
                int first = Sects.Count == 0 ? 0 : Sects.Last().First + Sects.Last().Count;
                Sects.Add(new Sect { First = first, Count = count, Start = start, End = end, Last = last });
                return this;
            }

            /// <summary>The section starting at the requested start, one page of it.</summary>
            public Sect Answer(string start, int page, out int[] hits)
            {
                Requests.Add(start + "#" + page);
                // The section is looked up by its start time; First throws if the pager asks for
                // an unknown start.
                Sect sect = Sects.First(s => s.Start == start);
                // One page is the section's hits from First + (page−1)·4, clipped to the section
                // and capped at four. For example, section S (First 0, Count 6) at page 2 gives 4
                // and 5, and T2 (First 6, Count 5) at page 1 gives 6, 7, 8 and 9.
                hits = Enumerable.Range(sect.First + (page - 1) * PageSize, sect.Count).Where(h => h < sect.First + sect.Count).Take(PageSize).ToArray();
                return sect;
            }
        }

        /// <summary>The face search page's loop (ExecProcessV61) over one display page.</summary>
        private static int[] Fetch(PageControlManage pager, FakeServer server)
        {
            // Forward pages go into the list. Backward pages are pushed highest first and later
            // requests land on top, so the stack's ToArray yields ascending order.
            List<int> list = new List<int>();
            Stack<int> stack = new Stack<int>();
            // The loop is capped at 50 requests so a pager that never finishes fails the test
            // instead of hanging.
            for (int guard = 0; guard < 50; guard++)
            {
                pager.NotifyToSendReq();
                int[] hits;
                Sect sect = server.Answer(pager.ReplaceStartDttm, pager.ReqPageNumber, out hits);
                // Only a newly reached section is registered with the pager.
                if (pager.fNextAdded)
                {
                    pager.AddPageContItem(sect.Count, PageSize, sect.Start, sect.End, sect.Last);
                }
                int add = pager.GetAddCount();
                PageControlManage.E_AddType type = pager.GetAddType();
                // FROM_END keeps the last `add` hits of the answer and FROM_TOP the first `add`;
                // otherwise all hits are kept.
                int from = type == PageControlManage.E_AddType.FROM_END ? hits.Length - add : 0;
                int to = type == PageControlManage.E_AddType.FROM_TOP ? add - 1 : hits.Length - 1;
                if (pager.LastDirection == PageControlManage.E_DIRECTION.MOVE_NEXT)
                {
                    list.AddRange(hits.Skip(from).Take(to - from + 1));
                    if (!pager.IsNeedNextReq())
                    {
                        return list.ToArray();
                    }
                }
                else
                {
                    for (int i = to; i >= from; i--)
                    {
                        stack.Push(hits[i]);
                    }
                    if (!pager.IsNeedPrevReq())
                    {
                        return stack.ToArray();
                    }
                }
            }
            throw new System.InvalidOperationException("the pager never finished the page");
        }

        [Fact]
        public void PagesRunOnThroughSectionsAndBackInTheSameOrder()
        {
            // Eleven hits in all: 6 in S, none in T1, and 5 in T2, which ends the search.
            FakeServer server = new FakeServer()
                .Add(6, "S", "T1", false)
                .Add(0, "T1", "T2", false)
                .Add(5, "T2", "T3", true);
            PageControlManage pager = new PageControlManage("S", "E", false);

            Assert.Equal(new[] { 0, 1, 2, 3 }, Fetch(pager, server));
            Assert.True(pager.NextButtonEnable);
            Assert.False(pager.PrevButtonEnable);

            Assert.True(pager.MoveDispNext());
            // Page two joins S's page 2 (hits 4 and 5) with T2's page 1 (6 and 7) after passing
            // the empty T1.
            Assert.Equal(new[] { 4, 5, 6, 7 }, Fetch(pager, server));
            Assert.True(pager.MoveDispNext());
            // The third page holds T2's rest, 8 to 10, and Next turns off.
            Assert.Equal(new[] { 8, 9, 10 }, Fetch(pager, server));
            Assert.False(pager.NextButtonEnable);
            Assert.Equal(11, pager.TotalCount);
            Assert.Equal("T3", pager.GetMaxEnddate());

            server.Requests.Clear();
            Assert.True(pager.MoveDispPrev());
            // Going back, T2's page 1 (hits 6 and 7 taken from the end) is fetched before S's page
            // 2 (4 and 5).
            Assert.Equal(new[] { 4, 5, 6, 7 }, Fetch(pager, server));
            // back through the sections already known, the empty one skipped
            Assert.Equal(new[] { "T2#1", "S#2" }, server.Requests);
        }

        [Fact]
        public void TurningPastTheLastHitShowsTheLastPageAgainFromANewSearch()
        {
            // Eight hits fill exactly two pages; the empty final section is what reveals that
            // nothing follows.
            FakeServer server = new FakeServer()
                .Add(8, "S", "T1", false)
                .Add(0, "T1", "T2", true);
            PageControlManage pager = new PageControlManage("S", null, true);
            Fetch(pager, server);
            pager.MoveDispNext();
            Assert.Equal(new[] { 4, 5, 6, 7 }, Fetch(pager, server));
            Assert.True(pager.NextButtonEnable);

            // A manual step to page three: the empty last section contributes no hits.
            pager.MoveDispNext();
            pager.NotifyToSendReq();
            int[] hits;
            Sect sect = server.Answer(pager.ReplaceStartDttm, pager.ReqPageNumber, out hits);
            pager.AddPageContItem(sect.Count, PageSize, sect.Start, sect.End, sect.Last);
            Assert.Equal(0, pager.GetAddCount());

            // nothing after page 2: page 2 is asked for again, in the first section, whose
            // search_info_id is gone (so the page first asks for page 1)
            Assert.True(pager.IsNeedNextReq());
            Assert.True(pager.fLastZeroRecv);
            Assert.False(pager.UseBeforeSearchInfoId);
            Assert.Equal(2, pager.ReqPageNumber);
            Assert.Equal("S", pager.ReplaceStartDttm);
            // The loop then repeats page two from the first section, and only Prev remains
            // enabled.
            Assert.Equal(new[] { 4, 5, 6, 7 }, Fetch(pager, server));
            Assert.False(pager.NextButtonEnable);
            Assert.True(pager.PrevButtonEnable);
        }

        [Fact]
        public void AFailedTurnGoesBackToThePageShown()
        {
            // Ten hits in one final section.
            FakeServer server = new FakeServer().Add(10, "S", "T1", true);
            PageControlManage pager = new PageControlManage("S", "E", false);
            Fetch(pager, server);
            Assert.True(pager.MoveDispNext());
            Assert.Equal(2, pager.ReqPageNumber);

            // The turn to page two is undone without ever fetching it, as when a request fails.
            pager.BackToLastContSts();

            Assert.False(pager.PrevButtonEnable);
            Assert.Equal(1, pager.ReqPageNumber);
            Assert.Equal(new[] { 0, 1, 2, 3 }, Fetch(pager, server));
        }
    }
}
