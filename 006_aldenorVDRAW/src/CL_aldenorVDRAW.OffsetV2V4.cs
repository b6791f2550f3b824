using System;
using System.Collections.Generic;
using aldenor.TG;
using aldenor.GEO;

namespace aldenor.VDRAW
{
    public partial class CL_aldenorVDRAW
    {
        /// <summary>
        /// Versetzt einen Polygonzug 
        /// Aussenradien können zu spitzen Winkeln werden
        /// </summary>
        /// <param name="clPolyPkt"></param>
        /// <param name="clNewPolyPkt"></param>
        /// <param name="dStep">max. Abstand der Stützpunkte</param>
        /// <param name="dHorizDist">Seitenversatz</param>
        /// <param name="dVertDist"> neg. nach Unten; pos. nach Oben</param>
        /// <param name="bLinks">false: Polygon dreht sich von links nach rechts; 
        /// true: Polygon dreht sich von rechts nach links (Versetzung nach Aussen)</param>
        /// <returns></returns>
        internal static bool Poly3D_Versetzen_V4(PolyLine3D clPolyPkt, out PolyLine3D clNewPolyPkt, out List<Line3D> clPktKante, double dStep,
                                                                                    double dHorizDist = 6.0, double dVertDist = 0, bool bLinks = false)
        {
            clNewPolyPkt = new PolyLine3D();
            clPktKante = new List<Line3D>();
            LINE_2D clLin1, clLin2;              // Hilfslinien um Schnittpunkte vertikal und horizontal zu ermitteln

            int iAnz, a, b;
            double dBetaRad;

            if (clPolyPkt == null) return true;

            // Polygon zuerst Invertieren da beim Erzeugen von THViso der Polygon immer von rechts nach links gestzt wird
            // dann erfolgt die Versetzung für links 
            if (!bLinks) clPolyPkt.Invers();
            // Duplicates are removed in plan with a tolerance of 1e-7, so two points at the same
            // X/Y but different heights count as one, and no segment has zero length in the
            // direction angle.
            clPolyPkt.ClearIdentPoints_2D(0.0000001);
            clPolyPkt.CheckClosed();
            PolyLine3D clPtQ = new PolyLine3D();
            // Hilfsgroessen, die ich so brauchen werde
            if (clPolyPkt.Closed) iAnz = clPolyPkt.Count - 1;
            else iAnz = clPolyPkt.Count - 2;
            // #########################################################
            for (int p = 0; p <= iAnz; p++)
            {
                // nächste Fläche berechnen
                a = p;
                // For a closed outline the last segment wraps from the last point back to index 0.
                if (p < clPolyPkt.Count - 1) b = p + 1;
                else b = 0;
                dBetaRad = aldenorGeo.Richtungswinkel(clPolyPkt[a], clPolyPkt[b]);
                // Direction angles are in gon, where 400 is a full circle. Subtracting 100 gon
                // turns the segment direction by a right angle to get the offset direction. For
                // example, a segment at 100 gon gets an offset direction of 0 gon.
                dBetaRad -= 100;
                // von gon in rad umzrechnen
                if (dBetaRad < 0.0) dBetaRad += 400.0;   // Ergebnis korrigieren
                // Rho converts gon to radians for Math.Sin and Math.Cos.
                dBetaRad /= aldenorGeo.Rho;
                // einen vom ersten Punkt vom Punkt weg- und unter ~90° zu rücken. Dazu muss aber wissen wie 
                // es liegt. Dafür gibt es zwei Arten. Die Linie räumlich oder im Plan. Versuch es zuerst im
                // Plan und wieder alles in eine Ebene zu räumen. DAS wird aber wieder komlex da auch die
                // Linien im Raum einen Abstand zum neuen Punkt haben sollen. Und dann bis wie weit soll der
                // Punkt zum neuen komen. Bis zum Schnitt der räumlichen Winkelhalbierende oder wird der 
                // die Differenz einfach 1:1 übernommen. Dann enstehen aber verschobene Knickpunkte !!!!
                Point3D clPkt = new Point3D(clPolyPkt[a]);
                // Punkt um den Seitenversatz rechtwinklig versetzt
                clPkt.Set(clPolyPkt[a].X + dHorizDist * Math.Sin(dBetaRad),
                              clPolyPkt[a].Y + dHorizDist * Math.Cos(dBetaRad), clPolyPkt[a].Z);
                // clPtQ holds two offset points per segment, so segment k sits at indices 2k and
                // 2k+1. The loops below step by 2 on this basis.
                clPtQ.Add(clPkt);
                // Only the first segment adds a connecting edge at its start point. Every later
                // start point equals the previous segment's end point, which already got one.
                if (p == 0)
                {
                    Line3D clLine = new Line3D(clPolyPkt[a], clPkt);
                    clPktKante.Add(clLine);
                }
                // nun den zweiten versetzen
                clPkt = new Point3D(clPolyPkt[b]);
                clPkt.Set(clPolyPkt[b].X + dHorizDist * Math.Sin(dBetaRad),
                              clPolyPkt[b].Y + dHorizDist * Math.Cos(dBetaRad), clPolyPkt[b].Z);
                clPtQ.Add(clPkt);
                Line3D clLine2 = new Line3D(clPolyPkt[b], clPkt);
                clPktKante.Add(clLine2);
            }
            // now try to Step from Kantenpunkt to Kantenpunkt and search whether the Lines do intersect
            // The intersection-point is the new anchor-point.
            // # cut the polygone from A (yello) up to B (blue) and change B (blue) is upper poine of the
            //   the intersection. 
            clLin1 = new LINE_2D();
            clLin2 = new LINE_2D();
            Point3D pkt = new Point3D();      // considered to be the intersection 
            int r1, r2;
            int r3, r4;
            int rr;
            int l;
            Point3D yello = new Point3D();      // begin of the cutted line
            Point3D blue = new Point3D();      // end of the cutted line

            // #########################################################
            r1 = 0;
            // The loop compares each segment pair (r, r+1) with the next pair (r+2, r+3), so r
            // must stop while r+3 is still a valid index.
            r4 = clPtQ.Count - 3;     // dann ist r3  auch immer <
            if (!clPolyPkt.Closed)
            {
                clNewPolyPkt.Add(new Point3D(clPtQ[0]));
            }
            else { r1 = -2; }    // wenn die Profil-Polylinie In sich geschlossen ist, beginnt es mit den letzten 2 pkt
            // #########################################################
            for (int r = r1; r < r4; r += 2)
            {
                if (r < 0)
                {
                    // This pairs the last segment with the first one instead of computing negative
                    // indices.
                    rr = clPtQ.Count - 2;     // pkt.Count - 1 tut sich bei "0-Überlauf" gans schrecklich
                    r1 = clPtQ.Count - 1;
                    r2 = 0;
                    r3 = 1;
                    // brauche r1 und r2 für interverall-check später
                }
                else if (r >= clPtQ.Count - 2)
                {
                    rr = clPtQ.Count - 2;     // pkt.Count - 1 tut sich bei "0-Überlauf" gans schrecklich
                    r1 = clPtQ.Count - 1;
                    r2 = 0;
                    r3 = 1;
                }
                else
                {
                    rr = r;
                    r1 = r + 1;
                    r2 = r + 2;
                    r3 = r + 3;
                }
                clLin1.p1.Set(clPtQ[rr]);
                clLin1.p2.Set(clPtQ[r1]);
                clLin2.p1.Set(clPtQ[r2]);
                clLin2.p2.Set(clPtQ[r3]);
                if (CLgtcTG.intersect_ls_where(clLin1, clLin2, pkt, out l) == true)
                {
                    switch (l)
                    {
                        // A single crossing means the two offset segments overlap at an inner
                        // corner. The corner is rebuilt as the point before the crossing, the
                        // crossing itself and the point after it.
                        case 0: // es gibt exakt einen Schnitt
                            // eor Hoehe betrachten 
                            InterpoliereHoehe2(pkt, clPtQ[rr], clPtQ[r1], clPtQ[r2], clPtQ[r3]);
                            // wie lang (Distance) ist Tunelstück rechts
                            double dTunelLaenge = clPtQ[rr].Distance2D(clPtQ[r1]);
                            double dPersLinie = clPtQ[rr].Distance2D(pkt);
                            // The distance along the first segment to the crossing is shortened by
                            // one offset distance. If that would leave no more than one offset
                            // distance, it is scaled to 75 % instead. For example, with an offset
                            // of 6 and a distance of 10 the result is 7.5, and with 20 it is 14.
                            if ((dPersLinie - dHorizDist) <= dHorizDist)
                            {
                                dPersLinie = dPersLinie * 0.75;       // wenn Versetzung zu klein dann .. Abstand klein halten
                            }
                            else
                            {
                                dPersLinie -= dHorizDist;
                            }
                            // The negative value is passed to AddOffset3D measured from the
                            // segment end r1 towards rr.
                            dPersLinie = -(dTunelLaenge - dPersLinie);     // pos. weiter nach Innen
                            yello = new Point3D(clPtQ[r1]);
                            yello.AddOffset3D(clPtQ[rr], dPersLinie);                       // Änderung von  der alten überschätzten auf die neue Lage
                            clNewPolyPkt.Add(new Point3D(yello));
                            clNewPolyPkt.Add(new Point3D(pkt));
                            // 2tes pocket
                            dTunelLaenge = clPtQ[r2].Distance2D(clPtQ[r3]);
                            dPersLinie = clPtQ[r2].Distance2D(pkt);
                            // This is the same rule for the second segment, measured from the
                            // crossing towards r3.
                            if ((dTunelLaenge - dPersLinie - dHorizDist) <= dHorizDist)
                            {
                                dPersLinie = -(dTunelLaenge - dPersLinie) * 0.75;
                            }
                            else
                            {
                                dPersLinie = -(dTunelLaenge - dPersLinie - dHorizDist);
                            }
                            blue = new Point3D(clPtQ[r3]);
                            blue.AddOffset3D(clPtQ[r2], dPersLinie);
                            clNewPolyPkt.Add(new Point3D(blue));
                            break;
                        case 7: // der 1.Abschnitt  ist der Kurzere von 2...
                                // eine Endpunkt liegt IM Profil
                        case 8: // eine Endpunkt liegt IM Profil, der 2. Endpunkt liegt auf ...?
                                // eor Hoehe betrachten 
                            InterpoliereHoehe2(pkt, clPtQ[rr], clPtQ[r1], clPtQ[r2], clPtQ[r3]);
                            // Here the crossing is kept between the untouched end of the first
                            // segment and the start of the second one.
                            clNewPolyPkt.Add(new Point3D(clPtQ[r1]));
                            clNewPolyPkt.Add(new Point3D(pkt));
                            clNewPolyPkt.Add(new Point3D(clPtQ[r2]));
                            break;
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                            // In these cases the segment end and the next segment start are taken
                            // over unchanged, without a crossing point.
                            clNewPolyPkt.Add(new Point3D(clPtQ[r1]));
                            clNewPolyPkt.Add(new Point3D(clPtQ[r2]));
                            break;
                        default:
                            break;
                    }
                }
            }
            // #########################################################
            // closing of the cutted polygone
            clNewPolyPkt.Add(new Point3D(clPtQ[clPtQ.Count - 1]));

            clNewPolyPkt.CheckClosed();
            if (!bLinks)
            {
                // The caller's polyline is turned back to its original direction, and the result
                // gets the same direction.
                clPolyPkt.Invers();
                clNewPolyPkt.Invers();
            }
            // when wished versetz in and down
            if (dVertDist != 0)
            {
                for (int i = 0; i < clNewPolyPkt.Count; i++)
                {
                    // The vertical offset is applied only after trimming, because the intersection
                    // tests work in plan and ignore Z.
                    clNewPolyPkt[i].Z += dVertDist;
                }
            }
            return true;
        }

        internal static bool Poly3D_Versetzen_V3(PolyLine3D clPolyPkt, out PolyLine3D clNewPolyPkt, out List<Line3D> clPktKante, double dStep,
                                                                                             double dHorizDist = 6.0, double dVertDist = 0, bool bLinks = false)
        {
            clNewPolyPkt = new PolyLine3D();
            clPktKante = new List<Line3D>();
            LINE_2D clLin1, clLin2;              // Hilfslinien um Schnittpunkte vertikal und horizontal zu ermitteln

            int iAnz, a, b;
            double dBetaRad;

            if (clPolyPkt == null) return true;

            // Polygon zuerst Invertieren da beim Erzeugen von THViso der Polygon immer von rechts nach links gestzt wird
            // dann erfolgt die Versetzung für links 
            if (!bLinks) clPolyPkt.Invers();
            clPolyPkt.ClearIdentPoints_2D(0.0000001);
            clPolyPkt.CheckClosed();
            PolyLine3D clPtQ = new PolyLine3D();

            // Hilfsgroessen, die ich so brauchen werde
            if (clPolyPkt.Closed) iAnz = clPolyPkt.Count - 1;
            else iAnz = clPolyPkt.Count - 2;
            for (int p = 0; p <= iAnz; p++)
            {
                // nächste Fläche berechnen
                a = p;
                if (p < clPolyPkt.Count - 1) b = p + 1;
                else b = 0;
                dBetaRad = aldenorGeo.Richtungswinkel(clPolyPkt[a], clPolyPkt[b]);
                dBetaRad -= 100;
                // von gon in rad umzrechnen
                if (dBetaRad < 0.0) dBetaRad += 400.0;   // Ergebnis korrigieren
                dBetaRad /= aldenorGeo.Rho;
                // einen vom ersten Punkt vom Punkt weg- und unter ~90° zu rücken. Dazu muss aber wissen wie 
                // es liegt. Dafür gibt es zwei Arten. Die Linie räumlich oder im Plan. Versuch es zuerst im
                // Plan und wieder alles in eine Ebene zu räumen. DAS wird aber wieder komlex da auch die
                // Linien im Raum einen Abstand zum neuen Punkt haben sollen. Und dann bis wie weit soll der
                // Punkt zum neuen komen. Bis zum Schnitt der räumlichen Winkelhalbierende oder wird der 
                // die Differenz einfach 1:1 übernommen. Dann enstehen aber verschobene Knickpunkte !!!!
                Point3D clPkt = new Point3D(clPolyPkt[a]);
                clPkt.Set(clPolyPkt[a].X + dHorizDist * Math.Sin(dBetaRad),
                              clPolyPkt[a].Y + dHorizDist * Math.Cos(dBetaRad), clPolyPkt[a].Z);
                clPtQ.Add(clPkt);
                if (p == 0)
                {
                    Line3D clLine = new Line3D(clPolyPkt[a], clPkt);
                    clPktKante.Add(clLine);
                }
                // nun den zweiten versetzen
                clPkt = new Point3D(clPolyPkt[b]);
                clPkt.Set(clPolyPkt[b].X + dHorizDist * Math.Sin(dBetaRad),
                              clPolyPkt[b].Y + dHorizDist * Math.Cos(dBetaRad), clPolyPkt[b].Z);
                clPtQ.Add(clPkt);
                Line3D clLine2 = new Line3D(clPolyPkt[b], clPkt);
                clPktKante.Add(clLine2);


            }
            // now try to Step from Kantenpunkt to Kantenpunkt and search whether the Lines do intersect
            // The intersection-point is the new anchor-point.
            clLin1 = new LINE_2D();
            clLin2 = new LINE_2D();
            Point3D pkt = new Point3D(); // considered to be the intersection 
            int r1, r2;
            int r3, r4;
            int rr;
            int l;

            r1 = 0;
            r4 = clPtQ.Count - 3; // dann ist r3  auch immer <

            if (!clPolyPkt.Closed)
            {
                clNewPolyPkt.Add(new Point3D(clPtQ[0]));  
            }
            else { r1 = -2; r4 = clPtQ.Count - 1; }

            for (int r = r1; r < r4; r += 2)
            {
                if (r < 0)
                {
                    rr = clPtQ.Count - 2;
                    r1 = clPtQ.Count - 1;
                    r2 = 0;
                    r3 = 1;
                    // brauche r1 und r2 für interverall-check später
                }
                else if (r >= clPtQ.Count - 2)
                {
                    rr = clPtQ.Count - 2;
                    r1 = clPtQ.Count - 1;
                    r2 = 0;
                    r3 = 1;
                }
                else
                {
                    rr = r;
                    r1 = r + 1;
                    r2 = r + 2;
                    r3 = r + 3;
                }
                clLin1.p1.Set(clPtQ[rr]);
                clLin1.p2.Set(clPtQ[r1]);
                clLin2.p1.Set(clPtQ[r2]);
                clLin2.p2.Set(clPtQ[r3]);
                if (CLgtcTG.intersect_ls_where(clLin1, clLin2, pkt, out l) == true)
                {
                    switch (l)
                    {
                        // Unlike V4, only the crossing point is kept at an inner corner, with no
                        // extra points before or after it.
                        case 0:
                            // eor Hoehe betrachten 
                            InterpoliereHoehe2(pkt, clPtQ[rr], clPtQ[r1], clPtQ[r2], clPtQ[r3]);
                            clNewPolyPkt.Add(new Point3D(pkt));
                            break;
                        case 7:
                        case 8: // eine Endpunkt liegt IM Profil, der 2. Endpunkt liegt auf ...?
                                // eor Hoehe betrachten 
                            InterpoliereHoehe2(pkt, clPtQ[rr], clPtQ[r1], clPtQ[r2], clPtQ[r3]);
                            clNewPolyPkt.Add(new Point3D(pkt));
                            break;
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                            clNewPolyPkt.Add(new Point3D(clPtQ[r1]));
                            clNewPolyPkt.Add(new Point3D(clPtQ[r2]));
                            break;
                        default:
                            break;
                    }
                }
            }
            // closing of the cutted polygone
            if (!clPolyPkt.Closed) 
            {
                // The closing point is added only for open outlines. A closed result is closed
                // through CheckClosed instead.
                clNewPolyPkt.Add(new Point3D(clPtQ[clPtQ.Count - 1]));
            }
            else
            {
                clNewPolyPkt.CheckClosed(); 
            }
            if (!bLinks)
            {
                clPolyPkt.Invers();
                clNewPolyPkt.Invers();
            }
            // when wished versetz in and down
            if (dVertDist != 0)
            {
                for (int i = 0; i < clNewPolyPkt.Count; i++)
                {
                    clNewPolyPkt[i].Z += dVertDist;
                }
            }
            return true;
        }


        /// <summary>
        /// Poly3D_Versetzen_V2 wird benutzt um Profilumgrenzung nach außen zu erweitern,
        /// bzw nach innen
        /// Versetzt einen Polygonzug 
        /// Aussenradien können zu spitzen Winkeln werden
        /// </summary>
        /// <param name="clPolyPkt"></param>
        /// <param name="clNewPolyPkt"></param>
        /// <param name="dStep"></param>
        /// <param name="dHorizDist"></param>
        /// <param name="dVertDist"></param>
        /// <param name="bLinks"></param>
        /// <returns></returns>
        internal static bool Poly3D_Versetzen_V2(PolyLine3D clPolyPkt, out PolyLine3D clNewPolyPkt, out List<Line3D> clPktKante, double dStep,
                                                                                             double dHorizDist = 6.0, double dVertDist = 0, bool bLinks = false)
        {
            int a = 0, b = 0;
            bool bOpenEnd = false;
            double dBetaGon1, dBetaGon2;
            double dBeta = 0;
            double dW2;
            double dHeight = 0;
            Point3D clPkt = new Point3D();
            Point3D clPkt1 = new Point3D();
            Ebene clEbene = null;

            clPktKante = new List<Line3D>();
            clNewPolyPkt = new PolyLine3D();

            if (clPolyPkt == null) return true;
            // Polygon zuerst Invertieren da beim Erzeugen von THViso der Polygon immer von rechts nach links gestzt wird
            // dann erfolgt die Versetzung für links 
            if (bLinks == false) clPolyPkt.Invers();
            // 30 cm sind eh oft bei Tunnelplanung -- "etwas drüber" ist ca 50
            if (dStep > 0.0) clPolyPkt.PunktVerdichtung(dStep, true);
            clPolyPkt.ClearIdentPoints_2D(0.0000001);
            clPolyPkt.CheckClosed();
            for (int iPt = 0; iPt < clPolyPkt.Count; iPt++)
            {
                // At the open ends there is no neighbour on one side, so the offset direction
                // comes from the single adjacent segment and the plain distance is used.
                bool bOpenStart = (!clPolyPkt.Closed && iPt == 0);
                bOpenEnd = (!clPolyPkt.Closed && iPt == clPolyPkt.Count - 1);
                dBeta = 0;
                double dHDist = dHorizDist;

                // ersten Punkt auf Richtungswinkel  ACHTUNG! 
                if (bOpenStart)
                {
                    b = iPt + 1;
                    dBeta = aldenorGeo.Richtungswinkel(clPolyPkt[iPt], clPolyPkt[b]);
                    // in groma Sones bleiben 
                    dBeta -= 100;
                    if (dBeta < 0.0) dBeta += 400.0;
                }
                else if (bOpenEnd)
                {
                    // letzter Punkt  Richtungswinkel 
                    a = iPt - 1;
                    dBeta = aldenorGeo.Richtungswinkel(clPolyPkt[a], clPolyPkt[iPt]);
                    dBeta -= 100;
                    if (dBeta < 0.0) dBeta += 400.0;
                }
                else
                {
                    // bei mir und vorher 
                    a = iPt == 0 ? clPolyPkt.Count - 1 : iPt - 1;
                    // bei mir und nachher 
                    b = iPt == clPolyPkt.Count - 1 ? 0 : iPt + 1;
                    // Rounding to 5 decimals keeps almost equal directions from flipping the order
                    // test below.
                    dBetaGon1 = Math.Round(aldenorGeo.Richtungswinkel(clPolyPkt[iPt], clPolyPkt[a]), 5);
                    // Winkel zu vorne 

                    dBetaGon2 = Math.Round(aldenorGeo.Richtungswinkel(clPolyPkt[iPt], clPolyPkt[b]), 5);
                    // Adding 400 makes the forward direction larger than the backward one, so
                    // their mean is the bisector on a consistent side.
                    if (dBetaGon2 < dBetaGon1) dBetaGon2 += 400;
                    // Winkelhalbierende 
                    dBeta = (dBetaGon1 + dBetaGon2) * 0.5;

                    // Winkelvolumen / 2 
                    dW2 = aldenorGeo.Brechungswinkel(clPolyPkt[a], clPolyPkt[iPt], clPolyPkt[b]);
                    dW2 *= 0.5;
                    // neuer Abstand 
                    dHDist = dHorizDist / Math.Sin(dW2 / aldenorGeo.Rho);
                    // A plane is built only when the corner is not close to straight and the three
                    // points are not collinear within 0.001. Otherwise the previously built plane,
                    // if any, stays in use.
                    if ((Math.Abs(dW2 - 100.0) > 1.0) && !clPolyPkt[iPt].PunktOnLine(clPolyPkt[a], clPolyPkt[b], 0.001))
                    {
                        clEbene = new Ebene(clPolyPkt[a], clPolyPkt[iPt], clPolyPkt[b]);
                    }
                }

                // in natürliche Sonen 
                dBeta /= aldenorGeo.Rho;

                clPkt.Set(clPolyPkt[iPt]);
                clPkt1.Set(clPkt.X + dHDist * Math.Sin(dBeta),
                           clPkt.Y + dHDist * Math.Cos(dBeta), clPkt.Z);
                if (clEbene != null)
                {
                    dHeight = clEbene.Height(clPkt1);
                    clPkt1.Z = dHeight;
                }
                Line3D clLine = new Line3D(clPkt, clPkt1);
                clPktKante.Add(clLine);
            }
            LINE_2D clLin1 = new LINE_2D();
            LINE_2D clLin2 = new LINE_2D();
            Point3D pkt = new Point3D();
            int l;
            // At least two offset points are required here. Fewer points than that throw an
            // exception.
            clNewPolyPkt.Append(new Point3D(clPktKante[0].Pkt1));
            clNewPolyPkt.Append(new Point3D(clPktKante[1].Pkt1));
            for (int i = 2; i < clPktKante.Count; i++)
            {
                a = i - 1;
                for (int k = 0; k < clNewPolyPkt.Count - 2; k++)
                {
                    clLin1.p1.Set(clNewPolyPkt[k]);
                    clLin1.p2.Set(clNewPolyPkt[k + 1]);
                    clLin2.p1.Set(clPktKante[a].Pkt1);
                    clLin2.p2.Set(clPktKante[i].Pkt1);
                    // When the new offset segment crosses an already built segment k, the outline
                    // is cut at the crossing. Everything after it is dropped, which removes the
                    // loop formed at an inner corner.
                    if (CLgtcTG.intersect_ls_where(clLin1, clLin2, pkt, out l) == true && l == 0)
                    {

                        // The crossing takes its height from the built segment it lies on.
                        pkt.Interpoliere_Z(clNewPolyPkt[k], clNewPolyPkt[k + 1]);
                        clNewPolyPkt[k + 1].Set(pkt);
                        while (clNewPolyPkt.Count > k + 2)
                        {
                            clNewPolyPkt.RemoveAt(clNewPolyPkt.Count - 1);
                        }
                    }
                }

                clNewPolyPkt.Append(new Point3D(clPktKante[i].Pkt1));
            }
            clNewPolyPkt.Closed = clPolyPkt.Closed;
            for (int p = 0; p < clPktKante.Count; p++)
            {
                // The edges are lifted together with the new polyline, so the edges and the result
                // stay at matching heights.
                clPktKante[p].Pkt1.Z += dVertDist;
            }
            for (int p = 0; p < clNewPolyPkt.Count; p++)
            {
                clNewPolyPkt[p].Z += dVertDist;
            }
            if (!bLinks)
            {
                clPolyPkt.Invers();
                // Reverse is used here on the result, while the input is restored with Invers.
                clNewPolyPkt.Reverse();
            }
            return true;
        }

    }
}
