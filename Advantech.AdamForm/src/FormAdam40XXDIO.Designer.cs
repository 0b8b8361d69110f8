namespace Advantech.AdamForm
{
	public partial class FormAdam40XXDIO : System.Windows.Forms.Form
	{
		protected bool InitAdam4051()
		{
			int iMaxInCh = -1;
			int iMaxOutCh = 0;
			int iMaxIoCh = 0;

			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh0, ref btnCh0, ref cbxWDT0, ref cbxInvert0);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh1, ref btnCh1, ref cbxWDT1, ref cbxInvert1);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh2, ref btnCh2, ref cbxWDT2, ref cbxInvert2);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh3, ref btnCh3, ref cbxWDT3, ref cbxInvert3);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh4, ref btnCh4, ref cbxWDT4, ref cbxInvert4);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh5, ref btnCh5, ref cbxWDT5, ref cbxInvert5);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh6, ref btnCh6, ref cbxWDT6, ref cbxInvert6);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh7, ref btnCh7, ref cbxWDT7, ref cbxInvert7);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh8, ref btnCh8, ref cbxWDT8, ref cbxInvert8);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh9, ref btnCh9, ref cbxWDT9, ref cbxInvert9);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh10, ref btnCh10, ref cbxWDT10, ref cbxInvert10);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh11, ref btnCh11, ref cbxWDT11, ref cbxInvert11);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh12, ref btnCh12, ref cbxWDT12, ref cbxInvert12);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh13, ref btnCh13, ref cbxWDT13, ref cbxInvert13);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh14, ref btnCh14, ref cbxWDT14, ref cbxInvert14);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh15, ref btnCh15, ref cbxWDT15, ref cbxInvert15);

			return true;
		}

		protected bool InitAdam4052()
		{
			int iMaxInCh = -1;
			int iMaxOutCh = 0;
			int iMaxIoCh = 0;

			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh0, ref btnCh0, ref cbxWDT0);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh1, ref btnCh1, ref cbxWDT1);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh2, ref btnCh2, ref cbxWDT2);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh3, ref btnCh3, ref cbxWDT3);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh4, ref btnCh4, ref cbxWDT4);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh5, ref btnCh5, ref cbxWDT5);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh6, ref btnCh6, ref cbxWDT6);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh7, ref btnCh7, ref cbxWDT7);
			InitChannelItems(false, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh8, ref btnCh8, ref cbxWDT8);
			InitChannelItems(false, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh9, ref btnCh9, ref cbxWDT9);
			InitChannelItems(false, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh10, ref btnCh10, ref cbxWDT10);
			InitChannelItems(false, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh11, ref btnCh11, ref cbxWDT11);
			InitChannelItems(false, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh12, ref btnCh12, ref cbxWDT12);
			InitChannelItems(false, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh13, ref btnCh13, ref cbxWDT13);
			InitChannelItems(false, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh14, ref btnCh14, ref cbxWDT14);
			InitChannelItems(false, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh15, ref btnCh15, ref cbxWDT15);

			return true;
		}

		protected bool InitAdam4053()
		{
			int iMaxInCh = -1;
			int iMaxOutCh = 0;
			int iMaxIoCh = 0;

			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh0, ref btnCh0, ref cbxWDT0);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh1, ref btnCh1, ref cbxWDT1);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh2, ref btnCh2, ref cbxWDT2);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh3, ref btnCh3, ref cbxWDT3);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh4, ref btnCh4, ref cbxWDT4);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh5, ref btnCh5, ref cbxWDT5);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh6, ref btnCh6, ref cbxWDT6);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh7, ref btnCh7, ref cbxWDT7);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh8, ref btnCh8, ref cbxWDT8);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh9, ref btnCh9, ref cbxWDT9);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh10, ref btnCh10, ref cbxWDT10);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh11, ref btnCh11, ref cbxWDT11);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh12, ref btnCh12, ref cbxWDT12);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh13, ref btnCh13, ref cbxWDT13);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh14, ref btnCh14, ref cbxWDT14);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh15, ref btnCh15, ref cbxWDT15);

			return true;
		}

		protected bool InitAdam4055()
		{
			int iMaxInCh = -1;
			int iMaxOutCh = 0;
			int iMaxIoCh = 0;

			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh0, ref btnCh0, ref cbxWDT0);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh1, ref btnCh1, ref cbxWDT1);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh2, ref btnCh2, ref cbxWDT2);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh3, ref btnCh3, ref cbxWDT3);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh4, ref btnCh4, ref cbxWDT4);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh5, ref btnCh5, ref cbxWDT5);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh6, ref btnCh6, ref cbxWDT6);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh7, ref btnCh7, ref cbxWDT7);

			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh8, ref btnCh8, ref cbxWDT8);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh9, ref btnCh9, ref cbxWDT9);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh10, ref btnCh10, ref cbxWDT10);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh11, ref btnCh11, ref cbxWDT11);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh12, ref btnCh12, ref cbxWDT12);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh13, ref btnCh13, ref cbxWDT13);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh14, ref btnCh14, ref cbxWDT14);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh15, ref btnCh15, ref cbxWDT15);

			return true;
		}

		protected bool InitAdam4056S()
		{
			int iMaxInCh = -1;
			int iMaxOutCh = 0;
			int iMaxIoCh = 0;



			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh0, ref btnCh0, ref cbxWDT0);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh1, ref btnCh1, ref cbxWDT1);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh2, ref btnCh2, ref cbxWDT2);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh3, ref btnCh3, ref cbxWDT3);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh4, ref btnCh4, ref cbxWDT4);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh5, ref btnCh5, ref cbxWDT5);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh6, ref btnCh6, ref cbxWDT6);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh7, ref btnCh7, ref cbxWDT7);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh8, ref btnCh8, ref cbxWDT8);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh9, ref btnCh9, ref cbxWDT9);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh10, ref btnCh10, ref cbxWDT10);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh11, ref btnCh11, ref cbxWDT11);

			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh12, ref btnCh12, ref cbxWDT12);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh13, ref btnCh13, ref cbxWDT13);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh14, ref btnCh14, ref cbxWDT14);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh15, ref btnCh15, ref cbxWDT15);

			return true;
		}

		protected bool InitAdam4056SO()
		{
			int iMaxInCh = -1;
			int iMaxOutCh = 0;
			int iMaxIoCh = 0;

			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh0, ref btnCh0, ref cbxWDT0);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh1, ref btnCh1, ref cbxWDT1);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh2, ref btnCh2, ref cbxWDT2);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh3, ref btnCh3, ref cbxWDT3);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh4, ref btnCh4, ref cbxWDT4);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh5, ref btnCh5, ref cbxWDT5);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh6, ref btnCh6, ref cbxWDT6);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh7, ref btnCh7, ref cbxWDT7);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh8, ref btnCh8, ref cbxWDT8);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh9, ref btnCh9, ref cbxWDT9);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh10, ref btnCh10, ref cbxWDT10);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh11, ref btnCh11, ref cbxWDT11);

			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh12, ref btnCh12, ref cbxWDT12);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh13, ref btnCh13, ref cbxWDT13);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh14, ref btnCh14, ref cbxWDT14);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh15, ref btnCh15, ref cbxWDT15);

			return true;
		}

		protected bool InitAdam4060()
		{
			int iMaxInCh = -1;
			int iMaxOutCh = 0;
			int iMaxIoCh = 0;
			bool bKeepLastValueSupport = false;
			if(1 == UtClass.ChkFwSup(ref adamCom, m_iAddr, 4.04f))
			{
				bKeepLastValueSupport = true;
				m_keepLastValueControl = new System.Collections.ArrayList();
				m_keepLastValueControl.Add(cbxInvert0);
				m_keepLastValueControl.Add(cbxInvert1);
				m_keepLastValueControl.Add(cbxInvert2);
				m_keepLastValueControl.Add(cbxInvert3);
				btnApplyKLV.Visible = true;
			}
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh0, ref btnCh0, ref cbxWDT0, bKeepLastValueSupport, ref cbxInvert0);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh1, ref btnCh1, ref cbxWDT1, bKeepLastValueSupport, ref cbxInvert1);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh2, ref btnCh2, ref cbxWDT2, bKeepLastValueSupport, ref cbxInvert2);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh3, ref btnCh3, ref cbxWDT3, bKeepLastValueSupport, ref cbxInvert3);

			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh4, ref btnCh4, ref cbxWDT4);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh5, ref btnCh5, ref cbxWDT5);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh6, ref btnCh6, ref cbxWDT6);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh7, ref btnCh7, ref cbxWDT7);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh8, ref btnCh8, ref cbxWDT8);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh9, ref btnCh9, ref cbxWDT9);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh10, ref btnCh10, ref cbxWDT10);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh11, ref btnCh11, ref cbxWDT11);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh12, ref btnCh12, ref cbxWDT12);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh13, ref btnCh13, ref cbxWDT13);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh14, ref btnCh14, ref cbxWDT14);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh15, ref btnCh15, ref cbxWDT15);

			return true;
		}

		protected bool InitAdam4068()
		{
			int iMaxInCh = -1;
			int iMaxOutCh = 0;
			int iMaxIoCh = 0;

			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh0, ref btnCh0, ref cbxWDT0);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh1, ref btnCh1, ref cbxWDT1);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh2, ref btnCh2, ref cbxWDT2);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh3, ref btnCh3, ref cbxWDT3);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh4, ref btnCh4, ref cbxWDT4);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh5, ref btnCh5, ref cbxWDT5);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh6, ref btnCh6, ref cbxWDT6);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh7, ref btnCh7, ref cbxWDT7);

			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh8, ref btnCh8, ref cbxWDT8);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh9, ref btnCh9, ref cbxWDT9);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh10, ref btnCh10, ref cbxWDT10);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh11, ref btnCh11, ref cbxWDT11);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh12, ref btnCh12, ref cbxWDT12);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh13, ref btnCh13, ref cbxWDT13);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh14, ref btnCh14, ref cbxWDT14);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh15, ref btnCh15, ref cbxWDT15);

			return true;
		}

		protected bool InitAdam4062()
		{
			int iMaxInCh = -1;
			int iMaxOutCh = 0;
			int iMaxIoCh = 0;

			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh0, ref btnCh0, ref cbxWDT0);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh1, ref btnCh1, ref cbxWDT1);

			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh2, ref btnCh2, ref cbxWDT2);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh3, ref btnCh3, ref cbxWDT3);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh4, ref btnCh4, ref cbxWDT4);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh5, ref btnCh5, ref cbxWDT5);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh6, ref btnCh6, ref cbxWDT6);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh7, ref btnCh7, ref cbxWDT7);

			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh8, ref btnCh8, ref cbxWDT8);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh9, ref btnCh9, ref cbxWDT9);

			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh10, ref btnCh10, ref cbxWDT10);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh11, ref btnCh11, ref cbxWDT11);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh12, ref btnCh12, ref cbxWDT12);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh13, ref btnCh13, ref cbxWDT13);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh14, ref btnCh14, ref cbxWDT14);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh15, ref btnCh15, ref cbxWDT15);

			return true;
		}


		protected bool InitAdam4064()
		{
			int iMaxInCh = -1;
			int iMaxOutCh = 0;
			int iMaxIoCh = 0;

			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh0, ref btnCh0, ref cbxWDT0);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh1, ref btnCh1, ref cbxWDT1);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh2, ref btnCh2, ref cbxWDT2);
			InitChannelItems(true, true, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh3, ref btnCh3, ref cbxWDT3);

			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh4, ref btnCh4, ref cbxWDT4);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh5, ref btnCh5, ref cbxWDT5);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh6, ref btnCh6, ref cbxWDT6);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh7, ref btnCh7, ref cbxWDT7);

			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh8, ref btnCh8, ref cbxWDT8);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh9, ref btnCh9, ref cbxWDT9);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh10, ref btnCh10, ref cbxWDT10);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh11, ref btnCh11, ref cbxWDT11);

			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh12, ref btnCh12, ref cbxWDT12);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh13, ref btnCh13, ref cbxWDT13);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh14, ref btnCh14, ref cbxWDT14);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh15, ref btnCh15, ref cbxWDT15);

			return true;
		}

		protected bool InitAdam4069()
		{
			int iMaxInCh = -1;
			int iMaxOutCh = 0;
			int iMaxIoCh = 0;

			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh0, ref btnCh0, ref cbxWDT0);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh1, ref btnCh1, ref cbxWDT1);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh2, ref btnCh2, ref cbxWDT2);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh3, ref btnCh3, ref cbxWDT3);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh4, ref btnCh4, ref cbxWDT4);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh5, ref btnCh5, ref cbxWDT5);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh6, ref btnCh6, ref cbxWDT6);
			InitChannelItems(true, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh7, ref btnCh7, ref cbxWDT7);

			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh8, ref btnCh8, ref cbxWDT8);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh9, ref btnCh9, ref cbxWDT9);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh10, ref btnCh10, ref cbxWDT10);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh11, ref btnCh11, ref cbxWDT11);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh12, ref btnCh12, ref cbxWDT12);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh13, ref btnCh13, ref cbxWDT13);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh14, ref btnCh14, ref cbxWDT14);
			InitChannelItems(false, false, ref iMaxInCh, ref iMaxOutCh, ref iMaxIoCh, ref panelCh15, ref btnCh15, ref cbxWDT15);

			return true;
		}
	}
}
