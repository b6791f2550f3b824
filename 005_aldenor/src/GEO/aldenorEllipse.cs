/*
 * Models a plane ellipse by centre m_dX/m_dY, semi-axes m_dA/m_dB and orientation m_dT in gon. A
 * value of m_dB ≤ 0 turns it into a circle of radius m_dA. Koordinate maps a direction to the
 * matching point on the curve. Ausgleichung fits the parameters to measured points: it takes
 * starting values from the centroid and second moments, then runs Gauss-Newton passes whose normal
 * equations Ngl_Chol solves by Cholesky factorisation. Ausgleichung_3D first fits a plane with
 * Ebene and transforms the points with CL_aldenorMatrix.RotationLine_3D before calling
 * Ausgleichung, so the fitted fields then refer to that transformed frame.
 */
using aldenor.GEO;
using aldenor.Matrix;
using System;
using System.Collections.Generic;

namespace aldenor.GEO
{
    public class aldenorEllipse
    {
        /// <summary>
        /// m_dA pairs with the direction m_dT and m_dB with the direction across it; m_dB ≤ 0
        /// selects the circle formula in Koordinate and the three-unknown fit in Ausgleichung.
        /// </summary>
        public double m_dX, m_dY, m_dA, m_dB, m_dT;

        public aldenorEllipse() 
        {
            m_dX = 0.0;
            m_dY = 0.0;
            m_dA = 1.0;
            m_dB = 1.0;
            m_dT = 0.0;
        }


        /// <summary>
        /// Writes into point the X/Y of the curve point lying in direction dRiWkl (gon) from the
        /// centre, using sine on X and cosine on Y; point.Z is not touched. Example: m_dT = 100 and
        /// dRiWkl = 100 give dR = 0, so rx = m_dA and ry = 0; dN = 0, so the result is (m_dX +
        /// m_dA, m_dY).
        /// </summary>
        public void Koordinate(double dRiWkl, Point3D point)
        {
            double dR, dN, dTan, dTan2, dA2, dB2, dPk2, dSq;
            double rx, ry;
            double rho = aldenorGeo.Rho;

            // Circle case: the direction is wrapped into [0, 400), e.g. −50 becomes 350, and
            // divided by Rho to get the radians Math.Sin expects; dRiWkl = 100 gives (m_dX + m_dA,
            // m_dY).
            if (m_dB <= 0.0)    // kreis
            {
                dR = dRiWkl;
                while (dR < 0.0)
                    dR += 400.0;
                while (dR >= 400.0)
                    dR -= 400.0;

                dR /= rho;
                ry = m_dA * Math.Sin(dR);
                rx = m_dA * Math.Cos(dR);
                point.X = ry + m_dX;
                point.Y = rx + m_dY;

                return;
            }

            // dR is the direction relative to the m_dT axis, in [0, 400); dN = m_dT − 100 is the
            // rotation used at the end to go from the ellipse frame back to X/Y.
            dR = m_dT - dRiWkl;

            while (dR < 0.0)
                dR += 400;
            while (dR >= 400.0)
                dR -= 400.0;

            dN = m_dT - 100.0;
            while (dN < 0.0)
                dN += 400;

            double sin = Math.Sin(dN / rho);
            double cos = Math.Cos(dN / rho);
            // Wenn die Tangente auf der Strecke AE senkrecht steht, ist die Berechnung des Rx 
            // wegen der Division durch Null nicht möglich

            if (dR == 100.0)
            {
                // At 100 and 300 gon the tangent is unbounded, so the point is set directly at the
                // end of the m_dB semi-axis.
                rx = 0.0;
                ry = m_dB;
            }
            else if (dR == 300.0)
            {
                rx = 0.0;
                ry = -m_dB;
            }
            else       // Punkt nicht in N oder S Richtung
            {
                // Intersects the line ry = rx·tan(dR) with rx²/A² + ry²/B² = 1, giving rx =
                // A·B/√(B² + A²·tan²), written here as A·B·√(…)/(…), and ry = rx·tan. Example: dR
                // = 0 gives rx = A, ry = 0.
                dTan = Math.Tan(dR / rho); //Tangens des Winkels a
                dTan2 = dTan * dTan;    //Tangens des Winkels a Quadrat
                dA2 = m_dA * m_dA;
                dB2 = m_dB * m_dB;
                dPk2 = dB2 + dA2 * dTan2;
                dSq = Math.Sqrt(dA2 * dTan2 + dB2); //Quadratwurzel

                //X'- Wert
                rx = m_dA * m_dB / dPk2 * dSq;
                //Y'- Wert
                ry = m_dA * m_dB * dTan / dPk2 * dSq;

                // tan repeats every 200 gon and rx comes out ≥ 0 for positive axes, so directions
                // between 100 and 300 gon are mirrored through the centre; dR = 200 gives (−A, 0).
                if (dR > 100.0 && dR < 300.0)//Winkel liegt im Wertebereich
                {
                    rx = -rx;
                    ry = -ry;
                }
            }
            //Koordinatentransformation in das Koordinatensystem der Ellipse
            point.X = rx * cos + ry * sin;
            // Rotating by dN makes the offset point along dRiWkl in the same sine-on-X convention
            // as the circle case.
            point.Y = -rx * sin + ry * cos;
            point.X += m_dX;
            point.Y += m_dY;
        }


        /// <summary>
        /// Returns 0 on convergence and 4 if there are too few points (5 for an ellipse, 3 for a
        /// circle). It returns 7 if the starting axes are not positive, 2 if Ngl_Chol rejects the
        /// normal matrix, and 6 after 50 passes without the squared correction norm falling to
        /// 1e-12. From the centroid step on, the fields are overwritten even when a non-zero code
        /// is returned.
        /// </summary>
        public int Ausgleichung(List<Point3D> liPoints, bool bEllipse)
        {
           
            int a, b, c, d, nCount, nRTCode;
            double dVV = 0.0, dVValt = 0.0;
            // dN holds the solved corrections, dL the right-hand side and dNabs one point's row of
            // partial derivatives; only the first nCount entries are used.
            double[] dN = new double[5];      // max 5 Ergänzungen auf Ellipsenmittelpunkt 
            double[] dL = new double[5];
            double[] dNabs = new double[5];
            double[,] dNbasis;
            double dRria,dRa,dX2,dY2,dU;
            Point3D clSchwp = new Point3D();

            if ((bEllipse == true && liPoints.Count < 5) || (bEllipse == false && liPoints.Count < 3))
                return (4);  // Nicht genug Punkte

            clSchwp.X = 0.0;
            clSchwp.Y = 0.0;
            for (a = 0; a < liPoints.Count; a++)
            {
                clSchwp.X += liPoints[a].X;
                clSchwp.Y += liPoints[a].Y;
            }
            clSchwp.X /= liPoints.Count;
            clSchwp.Y /= liPoints.Count;

            double dVvy, dVvx, dVxy;
            dVvx = 0.0;
            dVvy = 0.0;
            dVxy = 0.0;

            // Sums of squared and mixed deviations from the centroid, not divided by the point
            // count.
            for (a = 0; a < liPoints.Count; a++)
            {
                dVvx += (liPoints[a].X - clSchwp.X) * (liPoints[a].X - clSchwp.X);
                dVvy += (liPoints[a].Y - clSchwp.Y) * (liPoints[a].Y - clSchwp.Y);
                dVxy += (liPoints[a].X - clSchwp.X) * (liPoints[a].Y - clSchwp.Y);
            }

            m_dX = clSchwp.X;
            m_dY = clSchwp.Y;

            // falls Ellipse nicht möglich ist, zunächst auf Kreis gehen
            if (bEllipse == true && Math.Abs(dVvy - dVvx) > 1e-12)
            {
                // The principal-axis angle from tan(2T) = 2Sxy/(Syy − Sxx), in gon. The +100 and
                // +200 steps choose between the two perpendicular solutions and keep m_dT
                // non-negative. Example: spread only along Y gives T = 0; spread only along X
                // gives T = 100.
                m_dT = 0.5 * Math.Atan(2.0 * dVxy / (dVvy - dVvx)) * aldenorGeo.Rho;

                if (dVvy < dVvx)
                    m_dT += 100.0;

                if (m_dT < 0.0)
                    m_dT += 200.0;

                dRria = Math.Sin(aldenorGeo.Gon2Rad(m_dT));
                dRa = Math.Cos(aldenorGeo.Gon2Rad(m_dT));
                // Here dRria is sin T and dRa is cos T. dY2 is the spread along direction T, with
                // X component sin and Y component cos, and dX2 is the spread across it.
                dY2 = dRa * dRa * dVvy + dRria * dRria * dVvx + 2.0 * dRria * dRa * dVxy;    //Big Y
                dX2 = dRria * dRria * dVvy + dRa * dRa * dVvx - 2.0 * dRria * dRa * dVxy;    //Big X

                if (dY2 > 0.0 && dX2 > 0.0)
                {
                    // For points spaced evenly in angle, the mean squared offset along an axis is
                    // half the squared semi-axis, hence the factor 2. Radius 2 gives a mean of 2,
                    // and √(2·2) = 2.
                    m_dA = Math.Sqrt(dY2 * 2.0 / liPoints.Count);
                    m_dB = Math.Sqrt(dX2 * 2.0 / liPoints.Count);
                }
                else
                    return 7;
            }
            else
            {
                // Circle start, also taken when an ellipse is requested but Syy equals Sxx. The
                // radius comes from the first point, and m_dB = −m_dA makes nCount 3 below.
                m_dA = Math.Sqrt((liPoints[0].X - clSchwp.X) * (liPoints[0].X - clSchwp.X) + (liPoints[0].Y - clSchwp.Y) * (liPoints[0].Y - clSchwp.Y));
                m_dB = -m_dA;
                m_dT = 0.0;
            }

            if (m_dB > 0.0)
                nCount = 5;
            else
                nCount = 3;
                       

            dNbasis = new double[nCount, nCount];

            if (dNbasis == null)
                return 5;

            for (a = 0; a < nCount; a++)
                dN[a] = 0.0;
            d = 0;      // acutal iteration

            // iterationsschleife
            do
            {
                // The normal equations are rebuilt from zero on every pass.
                for (b = 0; b < nCount; b++)
                {
                    dL[b] = 0.0;
                    for (c = 0; c < nCount; c++)
                        dNbasis[b, c] = 0.0;
                }

                // verbesserungen anbringen
                m_dX += dN[0];  // mittelpunktx
                // Applies the previous pass's solution; the first pass adds zeros. In circle mode
                // dN[3] and dN[4] stay zero, so m_dB and m_dT keep their start values.
                m_dY += dN[1];
                m_dA += dN[2];  // achsen
                m_dB += dN[3];
                m_dT += dN[4];

                while (m_dT >= 400.0)
                    m_dT -= 400.0;
                while (m_dT <= -400.0)
                    m_dT += 400.0;

                // Note the names are reversed from the start-value block: here dRa is sin T and
                // dRria is cos T.
                dRa = Math.Sin(aldenorGeo.Gon2Rad(m_dT));
                dRria = Math.Cos(aldenorGeo.Gon2Rad(m_dT));

                // punkte auswerten
                for (a = 0; a < liPoints.Count; a++)
                {
                    if (m_dB > 0.0)
                    {
                        // Point coordinates in the ellipse frame: dX2 along m_dT, paired with
                        // m_dA, and dY2 across it, paired with m_dB.
                        dX2 = (liPoints[a].Y - m_dY) * dRria + (liPoints[a].X - m_dX) * dRa;
                        dY2 = -(liPoints[a].Y - m_dY) * dRa + (liPoints[a].X - m_dX) * dRria;

                        // Partial derivatives of f = dX2²/A² + dY2²/B² with respect to X, Y, A, B
                        // and T, the last divided by Rho because T is in gon. dU = 1 − f is zero
                        // for a point on the ellipse.
                        dNabs[0] = (-2.0 * dX2 * dRa / m_dA / m_dA) - (2.0 * dY2 * dRria / m_dB / m_dB);
                        dNabs[1] = (-2.0 * dX2 * dRria / m_dA / m_dA) + (2.0 * dY2 * dRa / m_dB / m_dB);
                        dNabs[2] = -2.0 * dX2 * dX2 / m_dA / m_dA / m_dA;
                        dNabs[3] = -2.0 * dY2 * dY2 / m_dB / m_dB / m_dB;
                        dNabs[4] = (2.0 * dX2 * dY2 / m_dA / m_dA / aldenorGeo.Rho) - (2.0 * dY2 * dX2 / m_dB / m_dB / aldenorGeo.Rho);
                        dU = 1.0 - (dX2 * dX2 / m_dA / m_dA + dY2 * dY2 / m_dB / m_dB);
                    }
                    else
                    {
                        // Derivatives of dx² + dy² − A² with respect to X, Y and A, with dU its
                        // negative. A point 5 from the centre with A = 4 gives dU = 16 − 25 = −9.
                        dX2 = liPoints[a].X - m_dX;
                        dY2 = liPoints[a].Y - m_dY;

                        dNabs[0] = -2.0 * dX2;
                        dNabs[1] = -2.0 * dY2;
                        dNabs[2] = -2.0 * m_dA;
                        dU = m_dA * m_dA - dX2 * dX2 - dY2 * dY2;
                    }

                    // Accumulates Jᵀ·dU and Jᵀ·J. Only entries with c ≥ b are filled, which is the
                    // upper triangle Ngl_Chol reads.
                    for (b = 0; b < nCount; b++)
                    {
                        dL[b] += dNabs[b] * dU;
                        for (c = b; c < nCount; c++)
                            dNbasis[b, c] += dNabs[b] * dNabs[c];
                    }
                }
                // Choleskyzerlegung der Normalgleichungsmatrix und lösen der Normalgleichungen
                nRTCode = Ngl_Chol(1, 0, 0, nCount, dNbasis, dL, dN, ref dVV);

                // d = 100 ends the loop and maps to return code 2.
                if (nRTCode != 0)
                {
                    d = 100;
                }
                else
                {
                    // Squared length of the correction vector; the loop stops once it is ≤ 1e-12
                    // or after 50 passes.
                    dVValt = 0.0;
                    for (a = 0; a < nCount; a++)
                    {
                        dVValt += dN[a] * dN[a];
                    }
                    d++;
                }
            } while (d < 50 && dVValt > 1e-12);


            if (d < 50)
                nRTCode = 0;

            if (d == 100)
                nRTCode = 2;    // Divergenz

            if (d == 50)
                nRTCode = 6;    // keine Konvergenz

            return nRTCode;

        }


        /// <summary>
        /// Solves the normal equations held in the upper triangle of the u×u nmat with right-hand
        /// side rvec. It overwrites nmat with the upper factor R (RᵀR = N) and rvec with the
        /// forward-substituted vector. Flags equal to 1 select the solution into xvec, subtracting
        /// that vector's squared norm from vvp, or writing the inverse below and on the diagonal.
        /// Returns 1 for u &lt; 2 and 2 for a null array or no flag set. It returns 3 when a pivot
        /// drops below 1e-200, and 0 otherwise.
        /// </summary>
        private int Ngl_Chol(int nX, int nQxx, int nVV, int u, double[,] nmat, double[] rvec, double[] xvec, ref double vvp)

        {
            /* /// Variables ///////////////////////////////////////////

             nX, nQxx, nVV	( I )	calculate mean value 'x'
                                    calculate squared sum of errors 'vxx'
                                    calculate inverse cholesky matrix
             u				( I )	dimension 'u'
             rvec, nmat		( I )	normal vector and normal matrix (coefficient
                                    matrix)			(O) 	square root of 'nmat'
             xvec			( O )   mean value vector
             vvp			( O )	result of 'vxx'

             ///////////////////////////////////////////// end variables */

            if (u < 2)
                return (1);

            if (nmat == null || rvec == null || xvec == null)
                return (2);

            if (nX != 1 && nQxx != 1 && nVV != 1)
                return (2);

            // Row a of R: the diagonal first, then the entries to its right. Example: N =
            // [[4,2],[2,5]] gives R00 = 2, R01 = 1 and R11 = √(5 − 1) = 2.
            for (int a = 0; a < u; a++)
            {
                for (int b = a - 1; b >= 0; b--)
                {
                    nmat[a, a] -= (nmat[b, a] * nmat[b, a]);
                }

                if (nmat[a, a] < 1e-200)     // Cholesky Norm of size %d (and values) too small !
                    return 3;

                nmat[a, a] = Math.Sqrt(nmat[a, a]);

                for (int b = a + 1; b < u; b++)
                {
                    for (int c = (a - 1); c >= 0; c--)
                    {
                        nmat[a, b] -= nmat[c, a] * nmat[c, b];
                    }
                    nmat[a, b] /= nmat[a, a];
                }

                // Forward substitution Rᵀz = rvec runs in the same pass because row a of R is
                // already complete.
                if (nX == 1 || nVV == 1)
                {
                    for (int c = (a - 1); c >= 0; c--)
                    {
                        rvec[a] -= nmat[c, a] * rvec[c];
                    }
                    rvec[a] /= nmat[a, a];
                }
            }

            // Back substitution R·x = z. Continuing the example with rvec = (6, 9): z = (3, 3), x1
            // = 1.5 and x0 = (3 − 1.5)/2 = 0.75, which reproduces N·x = (6, 9).
            if (nX == 1)
            {
                for (int a = u - 1; a >= 0; a--)
                {
                    xvec[a] = rvec[a];
                    for (int c = u - 1; c > a; c--)
                    {
                        xvec[a] -= nmat[a, c] * xvec[c];
                    }
                    xvec[a] /= nmat[a, a];
                }
            }


            /* ****************************************************
                   TEILAUFGABE 3 :
               ****************************************************
               Errechnen Sie das Quadrat der Vertrauensmaße, die sogenannten
               Folgefehler 'vxx'
            */
            if (nVV == 1)
            {
                for (int a = 0; a < u; a++)
                {
                    vvp -= (rvec[a] * rvec[a]);
                }
            }

            /* ****************************************************
                   TEILAUFGABE 7 :
               ****************************************************
               Bestimmen Sie die Kofaktormatrix 'nmat' = Q_xx, sowie Q_vv
               Die Kofaktormatrix muß am Ende in der oberen Dreicksmatrix gespeichert werden !!!
            */
            if (nQxx == 1)
            {
                // The inverse is built from the last row upward into the diagonal and the entries
                // below it, while R is still read from above the diagonal.
                nmat[u - 1, u - 1] = 1.0 / nmat[u - 1, u - 1] / nmat[u - 1, u - 1];
                for (int a = u - 2; a >= 0; a--)
                {
                    for (int b = u - 1; b > a; b--)
                    {
                        nmat[b, a] = 0.0;
                        for (int c = u - 1; c >= b; c--)
                        {
                            nmat[b, a] -= nmat[a, c] * nmat[c, b];
                        }
                        for (int c = b - 1; c > a; c--)
                        {
                            nmat[b, a] -= nmat[a, c] * nmat[b, c];
                        }
                        nmat[b, a] /= nmat[a, a];
                    }
                    double dWork;
                    dWork = (1.0 / nmat[a, a]);
                    for (int c = u - 1; c > a; c--)
                    {
                        dWork -= nmat[a, c] * nmat[c, a];
                    }
                    nmat[a, a] = dWork / nmat[a, a];

                }

            }

            return (0);
        } // end Ngl_Chol()




        /// <summary>
        /// Returns Ausgleichung's status code for the points after they have been laid onto a
        /// fitted plane and transformed.
        /// </summary>
        public int Ausgleichung_3D(List<Point3D> liPoints, bool bEllipse)
        {
            Ebene clE = new Ebene();
            clE.EbeneAusgleichen(liPoints);

            double dEinfallen = clE.Einfallen(eAldenorUnitAngle.Radian);
            clE.Streichen(eAldenorUnitAngle.Radian);

            List<Point3D> liPoints_plane= new List<Point3D>();
            // Each point is copied with its Z replaced by the plane height at its X/Y, and the
            // copies are collected in a new list.
            for (int i = 0; i < liPoints.Count; i++)
            {
                Point3D clPNeu = new Point3D(liPoints[i]);
                clPNeu.Z = clE.Height(clPNeu);
                liPoints_plane.Add(clPNeu);
            }

            Point3D clP1 = new Point3D(liPoints_plane[0]);

            // A second point 20 units from the first along the direction Streichen returns; the
            // two points define the axis for RotationLine_3D.
            Point3D clP2 = new Point3D(liPoints_plane[0]);
            clP2.AddOffset2D_RiWklGon(clE.Streichen(eAldenorUnitAngle.Grad), 20.0);

            CL_aldenorMatrix m = CL_aldenorMatrix.RotationLine_3D(clP1, clP2, dEinfallen);
            for (int i = 0; i < liPoints_plane.Count; i++)
            {
                // The rotated point replaces the projected point in the list.
                m.Transform(liPoints_plane[i]);
            }

            // Ausgleichung reads only X and Y of the transformed points.
            int iStat = Ausgleichung(liPoints_plane, bEllipse);

            return iStat;
        }


    }
}
