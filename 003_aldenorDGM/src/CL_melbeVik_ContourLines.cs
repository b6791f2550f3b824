/*
 * Collects the 3D line segments of a contour and can put them in order. Segments are added one at
 * a time or built from two points, and they are read through a range-checked indexer. Sort first
 * removes segments that are duplicates in 2D. It then rearranges the list in place so that
 * segments joining end to start stand next to each other. Each chain grows until it closes or
 * until no remaining segment fits.
 */
using System ;
using System.Collections.Generic ; 

using aldenor.GEO ;

namespace aldenor.DGM {

    public class CL_melbeVik_ContourLines {

        /// <summary>
        /// Segment list, in insertion order until Sort rearranges it.
        /// </summary>
        private List<Line3D>    m_alLineSegs ;

        //..................................................................................
        public CL_melbeVik_ContourLines() {
            m_alLineSegs = new List<Line3D>() ; 
        }

        //..................................................................................
        public CL_melbeVik_ContourLines Clone() {
            CL_melbeVik_ContourLines  clContourSegs = new CL_melbeVik_ContourLines() ; 

            for(int l=0; l<m_alLineSegs.Count; l++) {
                // Each segment is copied through its own Clone, so the new list does not share
                // list slots with this one.
                clContourSegs.m_alLineSegs.Add(m_alLineSegs[l].Clone()) ; 
            }
            return(clContourSegs) ; 
        }

        //..................................................................................
        //...............................................................
        //      Operator   []
        //...............................................................
        public Line3D this[int nIndex]  {
            get {
                // An index that is out of range yields null instead of an exception; callers have
                // to test for null.
                if (nIndex < 0) return(null) ;
                if (nIndex >= m_alLineSegs.Count) return(null) ;

                return(m_alLineSegs[nIndex]) ; 
            }
            set {
                // The getter's range check is reused here, so a slot that holds null is rejected
                // like an index outside the list.
                if (this[nIndex] != null) {
                    m_alLineSegs[nIndex] = value ; 
                } else {
                    throw(new IndexOutOfRangeException("Es existiert kein ContourLinie mit Index="+nIndex.ToString(), null)) ;
                }
            }
        }
        
        //..................................................................................
        public int Count {
            get { return(m_alLineSegs.Count) ; }
        }

        //..................................................................................
        public void Clear() {
            m_alLineSegs.Clear() ;
        }

        //..................................................................................
        public void Add(Line3D clNewLine) {
            m_alLineSegs.Add(clNewLine) ; 
        }

        //..................................................................................
        public void Add(Point3D clPkt1, Point3D clPkt2) {
            Line3D  clNeueLine = new Line3D(clPkt1, clPkt2) ; 
            m_alLineSegs.Add(clNeueLine) ; 
        }


        //..................................................................................
        //..................................................................................
        public void Sort() {
            // lInd2 is the first segment of the current chain, lInd4 is its last segment, lInd1
            // scans the segments not yet placed, and lInd5 marks whether a segment was moved in
            // this step.
            int         lInd1, lInd2, lInd4, lInd5 ;
            int         lInsert = -1 ;                 // Einfugeindex
            Line3D      clSaveLine = null ;


                //..............................................................
                // erster Durchlauf, Doppeltes eliminieren
            for(lInd1=0; lInd1<m_alLineSegs.Count-1; lInd1++) {
                lInd2 = lInd1+1  ;
                while (lInd2 < m_alLineSegs.Count) {
                    if ((this[lInd1].Pkt0.IDENT_2D(this[lInd2].Pkt0) && 
                         this[lInd1].Pkt1.IDENT_2D(this[lInd2].Pkt1)) ||
                        (this[lInd1].Pkt0.IDENT_2D(this[lInd2].Pkt1) && 
                         this[lInd1].Pkt1.IDENT_2D(this[lInd2].Pkt0))) {
                        m_alLineSegs.RemoveAt(lInd2) ; 
                    } else {
                        lInd2++ ; 
                    }
                }
            }


                //..............................................................
                // zweiter Durchlauf, im 1.Dir
            lInd2 = 0 ; 
            // Each pass of the outer loop extends the chain that runs from lInd2 to lInd4.
            // Segments are never reversed, so a segment joins only when its direction fits the
            // chain.
            for(lInd4=0; lInd4<m_alLineSegs.Count-1; lInd4++) { 
                lInd1 = lInd4+1 ;
                while (lInd1<m_alLineSegs.Count) {
                    lInd5 = -1 ; 
                    // A segment whose end point equals the chain's start point is moved in front
                    // of the chain.
                    if (this[lInd2].Pkt0.IDENT_2D(this[lInd1].Pkt1)) {
                        clSaveLine = this[lInd1] ; 
                        m_alLineSegs.RemoveAt(lInd1) ; 
                        lInd5 = lInd1 ;                  // removed aidx
                        lInsert = lInd2 ; 
                    } else {
                        // A segment whose start point equals the chain's end point is moved
                        // directly behind the chain.
                        if (this[lInd4].Pkt1.IDENT_2D(this[lInd1].Pkt0)) {
                            clSaveLine = this[lInd1] ; 
                            m_alLineSegs.RemoveAt(lInd1) ; 
                            lInd5 = lInd1 ;            // removed aidx
                            lInsert = lInd4 + 1 ; 
                        }
                    }

                    if (lInd5 >= 0) {
                        // lInsert is never greater than lInd4+1, and lInd1 is always greater than
                        // lInd4, so removing at lInd1 first does not shift the place where the
                        // segment is inserted.
                        m_alLineSegs.Insert(lInsert, clSaveLine) ; 
                        // The chain is one segment longer whether the segment went to its front or
                        // its back, so its last segment now sits at lInd4.
                        lInd4++ ; 

                            // Abschlusscheck ob Schleife geschlossen
                        if (this[lInd2].Pkt0.IDENT_2D(this[lInd4].Pkt1)) { 
                            // A closed loop ends this chain; the for loop then begins a new chain
                            // at the next segment.
                            break ; 
                        }
                        else {
                            // The scan starts again at the first unplaced segment, because a
                            // segment skipped earlier may fit the new chain end.
                            lInd1 = lInd4+1 ; 
                        }
                    } else { 
                        lInd1++ ; 
                    }
                }//while (lInd1<uiLines)
                // This runs before the for loop increments lInd4, so the next chain starts with
                // one segment at lInd2 == lInd4.
                lInd2 = lInd4 + 1 ; 
            }
        }//Sort ()



    }//class CL_melbeVik_ContourLines
}//..namespace aldenor.DGM
