/*
 * Defines planar and spatial geometry records built on Point3D, and a doubly linked list whose
 * header tracks head, last, a current node and a count. Each list node holds an untyped object
 * plus an eTG_ObjType tag, so callers cast what they read back according to that tag. Insertion,
 * deletion and stepping are all positioned relative to current, so a caller first moves current
 * with ll_set_list_currpntr or ll_set_to_nth_item and then inserts, reads or deletes there. Every
 * successful insert leaves current on the new node, and each delete repositions it according to
 * its ret_loc argument.
 */
using System.Runtime.CompilerServices;
using aldenor.GEO;

namespace aldenor.TG
{
    public enum eTG_PolyOrder
    {
        ERR = -1,
        CW = 0,
        CCW = 1
    }

    /// <summary>
    /// TG_CURRENT has its own meaning only as the ret_loc of ll_delete_list_item; when passed to
    /// ll_add_list_item, like TG_TAIL, it falls through to appending at the end.
    /// </summary>
    public enum link_loc
    {
        TG_HEAD = 0,
        TG_TAIL = 1,
        TG_AFTER = 2,
        TG_BEFORE = 3,
        TG_CURRENT = 4
    }

    public enum link_dir
    {
        TG_FORWARD = 0,
        TG_BACKWARD = 1
    }

    /// <summary>
    /// Within this list class, ll_purge_list returns only LSC_SUCCESS or LSC_ITEMS_NOT_PURGED.
    /// </summary>
    public enum list_status_code
    {
        LSC_SUCCESS,
        LSC_MATCH_FOUND,
        LSC_MATCH_NOT_FOUND,
        LSC_BAD_SEARCH_DIR,
        LSC_BAD_START_LOC,
        LSC_BAD_STOP_LOC,
        LSC_BAD_LIST,
        LSC_BAD_COMPARE_FUNCTION,
        LSC_ITEMS_NOT_PURGED,
        LSC_PURGE_POLY_FAILED
    }

    public enum eTG_ObjType
    {
        UNKNOWN = -1,
        Point3D = 50,
        LINE_2D = 52,
        LINE_3D = 53,
        CIRCLE_2D = 54,
        POLYPNT_2D = 62,
        POLYPNT_3D = 63
    }

    public class LINE_2D
    {
        public Point3D p1;
        public Point3D p2;

        public LINE_2D()
        {
            p1 = new Point3D();
            p2 = new Point3D();
        }

        /// <summary>
        /// Only X and Y are copied and Z is forced to 0, so the line always lies in the Z = 0 plane
        /// whatever the input heights are.
        /// </summary>
        public LINE_2D(Point3D Pkt1, Point3D Pkt2)
        {
            p1 = new Point3D(Pkt1.X, Pkt1.Y, 0.0);
            p2 = new Point3D(Pkt2.X, Pkt2.Y, 0.0);
        }

        /// <summary>
        /// Writes into the existing p1 and p2 instead of creating new points, and resets Z to 0 as
        /// the constructor does.
        /// </summary>
        public void Set(double dX1, double dY1, double dX2, double dY2)
        {
            this.p1.X = dX1;
            this.p1.Y = dY1;
            this.p1.Z = 0.0;
            this.p2.X = dX2;
            this.p2.Y = dY2;
            this.p2.Z = 0.0;
        }

        public void Set(Point3D Pkt1, Point3D Pkt2)
        {
            this.p1.X = Pkt1.X;
            this.p1.Y = Pkt1.Y;
            this.p1.Z = 0.0;
            this.p2.X = Pkt2.X;
            this.p2.Y = Pkt2.Y;
            this.p2.Z = 0.0;
        }
    }

    public class IMP_LINE_2D
    {
        internal double a;
        internal double b;
        internal double c;

        internal IMP_LINE_2D()
        {
            this.a = 0.0;
            this.b = 0.0;
            this.c = 0.0;
        }
    }

    public class PM_LINE_2D
    {
        internal double xo;
        internal double yo;
        internal double dx;
        internal double dy;

        internal PM_LINE_2D()
        {
            this.xo = 0.0;
            this.yo = 0.0;
            this.dx = 0.0;
            this.dy = 0.0;
        }
    }

    public class VECTOR_3D
    {
        private double d;
        private double m;
        private double x;
        private double y;
        private double z;

        public VECTOR_3D()
        {
        }
    }

    public class CIRCLE_2D
    {
        public Point3D cp;
        public double rad;

        public CIRCLE_2D()
        {
            cp = new Point3D();
            rad = 0.0;
        }
    }

    public class POLY_2D
    {
        internal int seqnr;
        internal Point3D pnt;

        public POLY_2D()
        {
            seqnr = 0;
            pnt = new Point3D();
        }

        /// <summary>
        /// Z is passed as 0.0, so a vertex created here lies in the plane; the Z property only
        /// reports a different value if pnt is changed directly.
        /// </summary>
        public POLY_2D(double dX, double dY, int nSeqNr)
        { seqnr = nSeqNr; pnt = new Point3D(dX, dY, 0.0); }

        public double X { get { return pnt.X; } }

        public double Y { get { return pnt.Y; } }

        public double Z { get { return pnt.Z; } }

        /// <summary>
        /// Overwrites the existing vertex in place, keeping Z at 0 like the constructor.
        /// </summary>
        public void Set(double dX, double dY, int nSeqNr)
        {
            this.seqnr = nSeqNr;
            this.pnt.Set(dX, dY, 0.0);
        }
    }

    public class POLY_3D
    {
        internal int seqnr;
        internal Point3D pnt;

        public POLY_3D()
        {
            seqnr = 0;
            pnt = new Point3D();
        }

        public POLY_3D(double dX, double dY, double dZ, int nSeqNr)
        { seqnr = nSeqNr; pnt = new Point3D(dX, dY, dZ); }

        public void Set(double dX, double dY, double dZ, int nSeqNr)
        {
            this.seqnr = nSeqNr;
            this.pnt.Set(dX, dY, dZ);
        }
    }

    /// <summary>
    ///    Ab hier die internen TP-Funktionen
    /// </summary>
    public class dll_link
    {
        public object data;          // Pointer to whatever data the LinkList needs to store
        public eTG_ObjType datatype;  // special type of data 
        public dll_link prev;       // Pointer to previous links
        public dll_link nxt;        // Pointer to next link

        /// <summary>
        /// The tag starts as UNKNOWN (-1); ll_add_list_item replaces it with the caller's type.
        /// </summary>
        public dll_link()
        {
            data = null;
            datatype = eTG_ObjType.UNKNOWN;
            prev = null;
            nxt = null;
        }
    }

    /// <summary>
    /// Invariant kept by the methods below: head and last are both null when the list is empty, and
    /// otherwise head.prev and last.nxt are null.
    /// </summary>
    public class link_list_hdr
    {
        internal dll_link head;     // head of list
        internal dll_link last;     // last of list
        internal dll_link current;  // current dll_link pointer
        internal long count;        // number of links in list

        public link_list_hdr()
        {
            head = null;
            last = null;
            current = null;
            count = 0;
        }

        /// <summary>
        /// Creates a node holding data and its type tag and links it at loc. On an empty list loc
        /// is ignored and the node becomes both head and last. TG_AFTER and TG_BEFORE dereference
        /// current, so current must point at a node of this list. Example: list A,B with current on
        /// A and loc TG_AFTER gives A,X,B. Always returns true once the node is linked.
        /// </summary>
        public bool ll_add_list_item(link_loc loc, object data, eTG_ObjType datatype)
        {
            dll_link p_new = new dll_link();

            if (p_new == null)
            {
                return (false);
            }


            /*  link into list at loc specified       */
            p_new.nxt = null;
            p_new.prev = null;        /*  set defaults to point to NULL          */

            p_new.data = data;
            p_new.datatype = datatype;


            if (this.head == null)        /*  an empty list          */
            {
                this.head = p_new;
                this.last = p_new;
            }
            else     /*  list has items, insert at loc  */
            {
                switch (loc)
                {
                    case link_loc.TG_HEAD:  /*  put before current head            */
                        this.head.prev = p_new;
                        p_new.nxt = this.head;
                        this.head = p_new;
                        break;

                    case link_loc.TG_AFTER:  /*  put after current node               */
                        if (this.current.nxt != null)  /*  the node is not at the end of the list  */
                        {
                            this.current.nxt.prev = p_new;
                            p_new.nxt = this.current.nxt;
                            p_new.prev = this.current;
                            this.current.nxt = p_new;
                        }
                        else                          /*  the end of the list              */
                        {
                            // When current has no successor it is the tail, so appending after
                            // last is the same as inserting after current.
                            this.last.nxt = p_new;
                            p_new.prev = this.last;
                            this.last = p_new;
                        }
                        break;

                    case link_loc.TG_BEFORE:  /*  put before current node      */
                        if (this.current.prev != null)  /*  the node is not at head of list     */
                        {
                            this.current.prev.nxt = p_new;
                            p_new.nxt = this.current;
                            p_new.prev = this.current.prev;
                            this.current.prev = p_new;
                        }
                        else                           /* beginning of list             */
                        {
                            this.head.prev = p_new;
                            p_new.nxt = this.head;
                            this.head = p_new;
                        }
                        break;

                    // TG_TAIL, TG_CURRENT and any other value append at the end.
                    default:  /*  put at end of list           */
                        this.last.nxt = p_new;
                        p_new.prev = this.last;
                        this.last = p_new;
                        break;
                }  /* switch loc  */
            }  /* inserting into list with items  */

            // Leaving current on the new node lets repeated TG_AFTER calls add items in the order
            // they are passed.
            this.current = p_new;   /*  new item added to set current pointer */
            this.count++;

            return true;
        }  /* end ll_add_list_item     */


        // Delete a particular item returning its value.
        // Input :
        //       del_loc  -- where in the list deleted item found
        //       ret_loc  -- where the list pointer will be set after deletion
        // Output :
        //       returns deleted item 
        //       - NULL if function fails.

        internal object ll_delete_list_item(link_loc del_loc, link_loc ret_loc)
        {
            // Unlinks one node chosen by del_loc, then moves current according to ret_loc. A
            // stored null data value comes back just like a failed delete, so null alone does not
            // mean the list was unchanged.
            object deleted_item;
            dll_link p_dll;

            switch (del_loc)
            {
                case link_loc.TG_HEAD:            // Delete the item at the head of the list 
                    if (this.head == null)
                    {
                        return null;
                    }

                    deleted_item = this.head.data;
                    p_dll = this.head;

                    // Removing the only node empties head and last here, but current keeps the old
                    // node unless ret_loc moves it.
                    this.head = head.nxt;       // No more head

                    if (this.head != null)
                        this.head.prev = null;
                    else
                        this.last = null;

                    break;

                // Mirrors the TG_HEAD case from the other end: removing the only node clears head
                // as well.
                case link_loc.TG_TAIL:
                    if (this.last == null)
                        return (null);

                    deleted_item = this.last.data;
                    p_dll = this.last;

                    this.last = this.last.prev; // No more tail

                    if (this.last != null)
                        this.last.nxt = null;
                    else
                        this.head = null;

                    break;

                // Removes the node after current; current itself stays where it was.
                case link_loc.TG_AFTER:
                    if (this.current == null)
                        return null;

                    if (this.current.nxt == null)
                        return null;


                    // Removing the tail or head neighbour through TG_AFTER or TG_BEFORE moves last
                    // or head to current.
                    p_dll = this.current.nxt;
                    deleted_item = p_dll.data;

                    if (p_dll.nxt != null)
                        p_dll.nxt.prev = this.current;
                    else
                        this.last = this.current;

                    this.current.nxt = p_dll.nxt;
                    break;

                // Removes the node before current; current stays where it was.
                case link_loc.TG_BEFORE:

                    if (this.current == null)
                        return null;

                    if (this.current.prev == null)
                        return null;

                    p_dll = this.current.prev;
                    deleted_item = p_dll.data;

                    if (p_dll.prev != null)
                        p_dll.prev.nxt = this.current;
                    else
                        this.head = this.current;

                    this.current.prev = p_dll.prev;
                    break;

                // Removes current itself. The unlinked node keeps its own prev and nxt, and both
                // the TG_CURRENT step here and the TG_AFTER/TG_BEFORE moves below read those
                // fields to find the former neighbours.
                default:
                    if (this.current == null)
                        return (null);

                    p_dll = this.current;
                    deleted_item = p_dll.data;

                    // Deleting current unlinks it from the list. With ret_loc set to TG_CURRENT,
                    // current moves to the next node, or to the previous one at the tail.
                    if (p_dll.prev == null)  // It's at the head of the list
                    {
                        this.head = this.head.nxt;
                        if (this.head != null)
                            this.head.prev = null;
                    }
                    else if (p_dll.nxt == null)  // It's at the tail of the list
                    {
                        this.last = this.last.prev;
                        if (this.last != null)
                            this.last.nxt = null;
                    }
                    else
                    {
                        this.current.prev.nxt = this.current.nxt;
                        this.current.nxt.prev = this.current.prev;
                    }

                    // When the removed node was the only one, both neighbours are null and current
                    // becomes null.
                    if (ret_loc == link_loc.TG_CURRENT)
                        this.current = p_dll.nxt != null ? p_dll.nxt : p_dll.prev;

                    break;

            } // END switch del_loc


            // TG_HEAD and TG_TAIL jump to the ends. TG_AFTER and TG_BEFORE step one node from
            // current and wrap around to head or last, so current must not be null for them.
            // TG_CURRENT is not handled here, which leaves current where the first switch put it.
            switch (ret_loc)
            {
                case link_loc.TG_HEAD:
                    this.current = this.head;
                    break;

                case link_loc.TG_TAIL:
                    this.current = this.last;
                    break;

                case link_loc.TG_AFTER:
                    if (this.current.nxt == null)
                        this.current = this.head;
                    else
                        this.current = this.current.nxt;
                    break;

                case link_loc.TG_BEFORE:
                    if (this.current.prev == null)
                        this.current = this.last;
                    else
                        this.current = this.current.prev;
                    break;
            }

            // Reached only after a node was actually unlinked, because every failure path returns
            // earlier; for example a count of 3 becomes 2.
            this.count = this.count < 0 ? 0 : this.count - 1;

            return (deleted_item);
        }


        /// <summary>
        /// Frees nothing itself: it reports LSC_ITEMS_NOT_PURGED while any node remains, so callers
        /// delete the items first and then call this to confirm the list is empty.
        /// </summary>
        internal list_status_code ll_purge_list()
        {
            if (this.head != null)
                return (list_status_code.LSC_ITEMS_NOT_PURGED);

            return (list_status_code.LSC_SUCCESS);
        }   /* end ll_purge_list  */


        /* ************** Set & Query Functions  **************         */

        public link_loc ll_set_list_currpntr(link_loc set_loc)
        {
            if (this.head == null)
                return (link_loc.TG_TAIL);

            link_loc ret_loc = set_loc;

            switch (set_loc)
            {
                case link_loc.TG_HEAD:
                    this.current = this.head;
                    break;

                case link_loc.TG_TAIL:
                    this.current = this.last;
                    break;

                case link_loc.TG_AFTER:
                    if (null == this.current.nxt)
                    {
                        this.current = this.head;
                        ret_loc = link_loc.TG_HEAD;
                    }
                    else
                        this.current = this.current.nxt;
                    break;

                case link_loc.TG_BEFORE:
                    if (null == this.current.prev)
                    {
                        this.current = this.last;
                        ret_loc = link_loc.TG_TAIL;
                    }
                    else
                        this.current = this.current.prev;
                    break;
            }

            return (ret_loc);
        }   /* end ll_set_list_currpntr  */


        /// <summary>
        /// Returns null when there is no current node, just as it does for a stored null.
        /// </summary>
        public object ll_get_list_data()
        {
            if (this.current == null)
                return null;

            return this.current.data;
        }


        public long ll_get_list_count() { return this.count; }

        /// <summary>
        /// With no current node this returns the value 0, which is not a named member; UNKNOWN is
        /// -1.
        /// </summary>
        internal eTG_ObjType ll_get_datatype()
        {

            if (this.current == null)
                return (eTG_ObjType)0;

            return (this.current.datatype);
        }

        /// <summary>
        /// Rotates the list so current becomes head, by closing it into a ring and cutting it just
        /// before current; for example A,B,C,D with current C becomes C,D,A,B. With TG_BACKWARD it
        /// then reverses the list and leaves current on the new head, so C,D,A,B becomes B,A,D,C
        /// with current B. current must not be null.
        /// </summary>
        internal void ll_rearrange_list(link_dir dir)
        {
            dll_link head = this.head, last = this.last, c1, trav;
            dll_link dummy = this.current;
            dll_link index = this.current.prev;

            // If current is already head, the rotation is skipped.
            if (index != null)
            {
                head.prev = last;
                last.nxt = head;
                index.nxt = null;
                dummy.prev = null;
                this.head = dummy;
                this.last = index;
            }

            if (dir == link_dir.TG_BACKWARD)
            {
                last = this.last;
                head = this.head;
                dummy = this.last;
                // Walks from the tail through the old prev links, swapping prev and nxt on each
                // node; after the swap, dummy.nxt holds the old prev, so the walk ends after the
                // old head.
                do
                {
                    index = dummy.prev;
                    dummy.prev = dummy.nxt;
                    dummy.nxt = index;
                    dummy = dummy.nxt;
                } while (dummy != null);

                // After the swaps these two nodes are the ends of the reversed list, and head and
                // last trade places.
                last.prev = null;
                head.nxt = null;
                this.head = last;
                this.last = head;
                this.current = last;
            }
        }

        /// <summary>
        /// Counts from zero: nr_item 0 selects head and 2 selects the third node. Returns false
        /// once a step wraps, which happens when nr_item is at least the count, and current is then
        /// left on head. On an empty list it returns true for 0 and false for any larger value.
        /// </summary>
        internal bool ll_set_to_nth_item(long nr_item)
        {
            this.ll_set_list_currpntr(link_loc.TG_HEAD);
            for (long cnt = 0; cnt < nr_item; cnt++)
            {
                if (this.ll_set_list_currpntr(link_loc.TG_AFTER) != link_loc.TG_AFTER)
                    return (false);
            }
            return true;
        }
    }
}
