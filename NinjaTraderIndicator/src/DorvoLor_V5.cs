/*
 * Feeds live market data from a chart into a PSR.Host object and shows or hides that host as the
 * chart gains or loses focus. OnStartUp creates and initializes the host, then starts a 3-second
 * timer whose ticks run CheckWorkspaceActive. OnMarketData forwards bid and ask changes as L2
 * updates and, when CalculateOnBarClose is false, each trade as an L1 update. OnBarUpdate sends L1
 * updates only when CalculateOnBarClose is true. Both handlers skip historical data and wait for
 * the host's IsInitialized flag. OnTermination closes the host and disposes the timer.
 */
#region Using declarations
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.Gui.Chart;
using PSR = DorvoLor.Wrapper;
using System.Windows.Forms;
using System.Threading;
using System.Timers;
#endregion

namespace NinjaTrader.Indicator
{
	[Description("DorvoLor Audible Market Technology")]
    public class DorvoLor_V5 : Indicator
    {
		#region DorvoLorVariables
		
		// DorvoLor Data recieved from NinjaTrader...
        private double tickVolume;
        private double lastVolume;      
        private double tickSize;
        /// <summary>
        /// Starts at 0, so the first bid is compared against 0 and any positive price reports as a
        /// rise (code 1); lastAskPrice likewise starts at 0.
        /// </summary>
        private double lastBidPrice;
        private double lastAskPrice;
        
        // DorvoLor...
        private PSR.Host DorvoLor;
        /// <summary>
        /// Settings supplied through the DorvoLorSettings property before start-up; they are handed
        /// to the host in OnStartUp.
        /// </summary>
        private PSR.Host.DorvoLorSettings _dorvolorSettings                   = new PSR.Host.DorvoLorSettings();
        private string  dorvolorSettingsXml                                      = "Workspace";

        // Timer...
        System.Timers.Timer tmrMonitor;
        
		#endregion
		
		protected override void Initialize()
        {
			// "Name" is what is used to name the indicator...
            Name 									= "DorvoLor_V5";
			// draw the indicator on the price bars, NOT in the panel below...
            Overlay 								= true;
            // process every tick, not only at bar close...
            CalculateOnBarClose 					= false;
        }
		
		#region OnStartUp/WSActive

		protected override void OnStartUp()
        {          
            DorvoLor     = new PSR.Host();

            tickSize        = Instrument.MasterInstrument.Round2TickSize(TickSize);
            
            // The host receives the rounded tick size, the latest close, the instrument's full
            // name and the settings gathered so far.
            DorvoLor.Initialize(tickSize, Closes[0][0], Instrument.FullName, _dorvolorSettings);

            // Start the timer...
            tmrMonitor = new System.Timers.Timer(3000);
            tmrMonitor.Elapsed += new ElapsedEventHandler(TimerElapsed);
            tmrMonitor.Enabled = true;
        }

        /// <summary>
        /// Returns the text between "workspaces\" (11 characters, hence the +11) and the first
        /// "xml". For "workspaces\Default.xml" the start is 11 and the length is 19 - 0 - 11 = 8,
        /// giving "Default." with the dot included.
        /// </summary>
        private string extractWSName (string s)
        {
            string  sRet;
            int     lIndex = s.IndexOf("workspaces\\");
            int     lIndexEnd = s.IndexOf("xml");
            
            if (lIndex >= 0)
            {
                sRet        = s.Substring(lIndex + 11, lIndexEnd - lIndex - 11);
            }
            else
            {
                // Used when the path has no "workspaces\" part.
                sRet        = "ERROR";
            }    

            return sRet;        
        }

        // event handler for the timer code...
        private void TimerElapsed(Object sender, ElapsedEventArgs e)
        {         
            // Runs the check through NinjaTrader's custom event mechanism rather than directly on
            // the timer's thread.
            TriggerCustomEvent(CheckWorkspaceActive, 0, "");
        }

        // Show or hide DorvoLor depending on whether the chart can take focus...
        private void CheckWorkspaceActive(object state)
        {
            // CheckWorkspaceActive compares against the host's Visible flag, so Show and Hide are
            // called only when the state must change.
            if (!ChartControl.CanFocus)
            {
                if (DorvoLor.Visible) DorvoLor.Hide();
            }
            else
            {
                if (!DorvoLor.Visible)
                    DorvoLor.Show();
            }
        }

        #endregion

        protected override void OnBarUpdate()
        {            
            // Tick data is only taken from bar updates when "CalculateOnBarClose" is set to "true"...
            if (CalculateOnBarClose)
            {
                if (!Historical)
                {
                    if (DorvoLor.IsInitialized)
                    {
                        // Volume[0] is cumulative within a bar, so the baseline resets on each new
                        // bar.
                        if (FirstTickOfBar) lastVolume = 0;

                        // Calculate tick volume...
                        tickVolume                  = Volume[0] - lastVolume;
                        lastVolume                  = Volume[0];

                        double roundTick            = Instrument.MasterInstrument.Round2TickSize(Close[0]);
                        
                        // The bid and ask passed here are the ones last recorded by OnMarketData.
                        DorvoLor.UpdateL1Data(roundTick, tickVolume, lastBidPrice, lastAskPrice);
                    }
                }
            }
        }

        protected override void OnMarketData(MarketDataEventArgs e)
        {
            if (!Historical)
            {
                if (DorvoLor.IsInitialized)
                {
                    if (e.MarketDataType == MarketDataType.Last)
                    {                        
                        // When bars compute on close, trades reach the host through OnBarUpdate
                        // instead, so each trade is sent once.
                        if (!CalculateOnBarClose)
                            DorvoLor.UpdateL1Data(e.Price, e.Volume, lastBidPrice, lastAskPrice);
                    }
                    else if (e.MarketDataType == MarketDataType.Bid)
                    {
                        // Using DOM data...    
                        if (e.Price > lastBidPrice) 
                        {
                            // Bid codes: 1 when the bid rises, 2 when it falls, 30 when it is
                            // unchanged. The volume is cast to int.
                            DorvoLor.UpdateL2Data(1, e.Price, (int)e.Volume);
                        } 
                        else if (e.Price < lastBidPrice) 
                        {
                            DorvoLor.UpdateL2Data(2, e.Price, (int)e.Volume);
                        }
                        else
                        {
                            DorvoLor.UpdateL2Data(30, e.Price, (int)e.Volume);   
                        }
                      
                        // Set bid price...
                        lastBidPrice = e.Price;
                    }
                    else if (e.MarketDataType == MarketDataType.Ask)
                    {
                        // Using DOM data...    
                        if (e.Price < lastAskPrice) 
                        {
                            // Ask codes: 3 when the ask falls, 4 when it rises, 31 when it is
                            // unchanged.
                            DorvoLor.UpdateL2Data(3, e.Price, (int)e.Volume);
                        } 
                        else if (e.Price > lastAskPrice) 
                        {
                            DorvoLor.UpdateL2Data(4, e.Price, (int)e.Volume);
                        } 
                        else
                        {
                            DorvoLor.UpdateL2Data(31, e.Price, (int)e.Volume);
                        }
                      
                        // Set ask price...
                        lastAskPrice = e.Price;
                    }
                }
            }
        }
             
        /// <summary>
        /// The host is closed first, then the timer is stopped and disposed. The null checks let
        /// termination run even if start-up never created these objects.
        /// </summary>
        protected override void OnTermination()
        {
            // Close the DorvoLor SDK, which start-up creates...
            if (DorvoLor != null) DorvoLor.Close();

            if (tmrMonitor == null) return;
            tmrMonitor.Stop();
            tmrMonitor.Dispose();
        }

        #region Indicator Properties

        /// <summary>
        /// Before start-up the getter returns the local field. After start-up it returns the host's
        /// own Settings. The setter writes only the local field, so values set after start-up are
        /// not passed to the running host.
        /// </summary>
        public PSR.Host.DorvoLorSettings DorvoLorSettings
        {
            get 
            { 
                // Return the variable and the set values before its initialized...
                return this.DorvoLor == null ? _dorvolorSettings : (this.DorvoLor.Settings);
            }
            set {_dorvolorSettings = value;}
        }

        #endregion
    }
}
