namespace SharedUtils {
    partial class SuhCashUp {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.TransactionListView = new System.Windows.Forms.ListView();
            this.CapturedColumn = new System.Windows.Forms.ColumnHeader();
            this.EffectiveColumn = new System.Windows.Forms.ColumnHeader();
            this.BankDateColumn = new System.Windows.Forms.ColumnHeader();
            this.ReservationColumn = new System.Windows.Forms.ColumnHeader();
            this.TableColumn = new System.Windows.Forms.ColumnHeader();
            this.InvoiceColumn = new System.Windows.Forms.ColumnHeader();
            this.ProductColumn = new System.Windows.Forms.ColumnHeader();
            this.CommentsColumn = new System.Windows.Forms.ColumnHeader();
            this.AmountColumn = new System.Windows.Forms.ColumnHeader();
            this.ForexColumn = new System.Windows.Forms.ColumnHeader();
            this.GuestColumn = new System.Windows.Forms.ColumnHeader();
            this.UserColumn = new System.Windows.Forms.ColumnHeader();
            this.OriginalUserColumn = new System.Windows.Forms.ColumnHeader();
            this.UserCashUpsListView = new System.Windows.Forms.ListView();
            this.CashUpUserColumn = new System.Windows.Forms.ColumnHeader();
            this.CashUpNumberColumn = new System.Windows.Forms.ColumnHeader();
            this.CashUpTimeColumn = new System.Windows.Forms.ColumnHeader();
            this.CashUpRevenueColumn = new System.Windows.Forms.ColumnHeader();
            this.CashUpExpensesColumn = new System.Windows.Forms.ColumnHeader();
            this.CashUpRevenueExpensesColumn = new System.Windows.Forms.ColumnHeader();
            this.CashUpPostedSalesColumn = new System.Windows.Forms.ColumnHeader();
            this.CashUpPostedExpensesColumn = new System.Windows.Forms.ColumnHeader();
            this.CashUpCashColumn = new System.Windows.Forms.ColumnHeader();
            this.CashUpPayoutColumn = new System.Windows.Forms.ColumnHeader();
            this.CashUpCashOnHandColumn = new System.Windows.Forms.ColumnHeader();
            this.CashUpCreditCardColumn = new System.Windows.Forms.ColumnHeader();
            this.CashUpTransferColumn = new System.Windows.Forms.ColumnHeader();
            this.CashUpOtherColumn = new System.Windows.Forms.ColumnHeader();
            this.CashUpTotalPaymentsColumn = new System.Windows.Forms.ColumnHeader();
            this.CashUpPostedPaymentsColumn = new System.Windows.Forms.ColumnHeader();
            this.CashUpGratuitiesColumn = new System.Windows.Forms.ColumnHeader();
            this.CashUpPostedGratuitiesColumn = new System.Windows.Forms.ColumnHeader();
            this.CashUpBalanceColumn = new System.Windows.Forms.ColumnHeader();
            this.CashUpCommissionColumn = new System.Windows.Forms.ColumnHeader();
            this.CashUpFloatColumn = new System.Windows.Forms.ColumnHeader();
            this.CashUpShortOverColumn = new System.Windows.Forms.ColumnHeader();
            this.ButtonPanel = new System.Windows.Forms.Panel();
            this.ExportButton = new System.Windows.Forms.Button();
            this.CashUpButton = new System.Windows.Forms.Button();
            this.ButtonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // TransactionListView
            // 
            this.TransactionListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.CapturedColumn,
            this.EffectiveColumn,
            this.BankDateColumn,
            this.ReservationColumn,
            this.TableColumn,
            this.InvoiceColumn,
            this.ProductColumn,
            this.CommentsColumn,
            this.AmountColumn,
            this.ForexColumn,
            this.GuestColumn,
            this.UserColumn,
            this.OriginalUserColumn});
            this.TransactionListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TransactionListView.FullRowSelect = true;
            this.TransactionListView.HideSelection = false;
            this.TransactionListView.Location = new System.Drawing.Point(0, 0);
            this.TransactionListView.MultiSelect = false;
            this.TransactionListView.Name = "TransactionListView";
            this.TransactionListView.Size = new System.Drawing.Size(1000, 410);
            this.TransactionListView.TabIndex = 0;
            this.TransactionListView.UseCompatibleStateImageBehavior = false;
            this.TransactionListView.View = System.Windows.Forms.View.Details;
            this.TransactionListView.DoubleClick += new System.EventHandler(this.TransactionListView_DoubleClick);
            // 
            // CapturedColumn
            // 
            this.CapturedColumn.Text = "Captured";
            this.CapturedColumn.Width = 130;
            // 
            // EffectiveColumn
            // 
            this.EffectiveColumn.Text = "Effective";
            this.EffectiveColumn.Width = 160;
            // 
            // BankDateColumn
            // 
            this.BankDateColumn.Text = "Bank Date";
            this.BankDateColumn.Width = 80;
            // 
            // ReservationColumn
            // 
            this.ReservationColumn.Text = "Reservation";
            this.ReservationColumn.Width = 80;
            // 
            // TableColumn
            // 
            this.TableColumn.Text = "Table";
            this.TableColumn.Width = 80;
            // 
            // InvoiceColumn
            // 
            this.InvoiceColumn.Text = "Invoice";
            this.InvoiceColumn.Width = 60;
            // 
            // ProductColumn
            // 
            this.ProductColumn.Text = "Product";
            this.ProductColumn.Width = 150;
            // 
            // CommentsColumn
            // 
            this.CommentsColumn.Text = "Comments";
            this.CommentsColumn.Width = 150;
            // 
            // AmountColumn
            // 
            this.AmountColumn.Text = "Amount";
            this.AmountColumn.Width = 80;
            // 
            // ForexColumn
            // 
            this.ForexColumn.Text = "Forex";
            this.ForexColumn.Width = 70;
            // 
            // GuestColumn
            // 
            this.GuestColumn.Text = "Guest";
            this.GuestColumn.Width = 120;
            // 
            // UserColumn
            // 
            this.UserColumn.Text = "User";
            this.UserColumn.Width = 80;
            // 
            // OriginalUserColumn
            // 
            this.OriginalUserColumn.Text = "Original User";
            this.OriginalUserColumn.Width = 90;
            // 
            // UserCashUpsListView
            // 
            this.UserCashUpsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.CashUpUserColumn,
            this.CashUpNumberColumn,
            this.CashUpTimeColumn,
            this.CashUpRevenueColumn,
            this.CashUpExpensesColumn,
            this.CashUpRevenueExpensesColumn,
            this.CashUpPostedSalesColumn,
            this.CashUpPostedExpensesColumn,
            this.CashUpCashColumn,
            this.CashUpPayoutColumn,
            this.CashUpCashOnHandColumn,
            this.CashUpCreditCardColumn,
            this.CashUpTransferColumn,
            this.CashUpOtherColumn,
            this.CashUpTotalPaymentsColumn,
            this.CashUpPostedPaymentsColumn,
            this.CashUpGratuitiesColumn,
            this.CashUpPostedGratuitiesColumn,
            this.CashUpBalanceColumn,
            this.CashUpCommissionColumn,
            this.CashUpFloatColumn,
            this.CashUpShortOverColumn});
            this.UserCashUpsListView.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.UserCashUpsListView.FullRowSelect = true;
            this.UserCashUpsListView.HideSelection = false;
            this.UserCashUpsListView.Location = new System.Drawing.Point(0, 410);
            this.UserCashUpsListView.MultiSelect = false;
            this.UserCashUpsListView.Name = "UserCashUpsListView";
            this.UserCashUpsListView.Size = new System.Drawing.Size(1000, 150);
            this.UserCashUpsListView.TabIndex = 1;
            this.UserCashUpsListView.UseCompatibleStateImageBehavior = false;
            this.UserCashUpsListView.View = System.Windows.Forms.View.Details;
            this.UserCashUpsListView.DoubleClick += new System.EventHandler(this.UserCashUpsListView_DoubleClick);
            // 
            // CashUpUserColumn
            // 
            this.CashUpUserColumn.Text = "User";
            this.CashUpUserColumn.Width = 110;
            // 
            // CashUpNumberColumn
            // 
            this.CashUpNumberColumn.Text = "Cash Up";
            this.CashUpNumberColumn.Width = 60;
            // 
            // CashUpTimeColumn
            // 
            this.CashUpTimeColumn.Text = "Time";
            this.CashUpTimeColumn.Width = 70;
            // 
            // CashUpRevenueColumn
            // 
            this.CashUpRevenueColumn.Text = "Revenue";
            this.CashUpRevenueColumn.Width = 75;
            // 
            // CashUpExpensesColumn
            // 
            this.CashUpExpensesColumn.Text = "Expenses";
            this.CashUpExpensesColumn.Width = 75;
            // 
            // CashUpRevenueExpensesColumn
            // 
            this.CashUpRevenueExpensesColumn.Text = "Revenue + Expenses";
            this.CashUpRevenueExpensesColumn.Width = 75;
            // 
            // CashUpPostedSalesColumn
            // 
            this.CashUpPostedSalesColumn.Text = "Posted Sales";
            this.CashUpPostedSalesColumn.Width = 75;
            // 
            // CashUpPostedExpensesColumn
            // 
            this.CashUpPostedExpensesColumn.Text = "Posted Expenses";
            this.CashUpPostedExpensesColumn.Width = 75;
            // 
            // CashUpCashColumn
            // 
            this.CashUpCashColumn.Text = "Cash";
            this.CashUpCashColumn.Width = 75;
            // 
            // CashUpPayoutColumn
            // 
            this.CashUpPayoutColumn.Text = "Payout";
            this.CashUpPayoutColumn.Width = 75;
            // 
            // CashUpCashOnHandColumn
            // 
            this.CashUpCashOnHandColumn.Text = "Cash On Hand";
            this.CashUpCashOnHandColumn.Width = 75;
            // 
            // CashUpCreditCardColumn
            // 
            this.CashUpCreditCardColumn.Text = "Credit Card";
            this.CashUpCreditCardColumn.Width = 75;
            // 
            // CashUpTransferColumn
            // 
            this.CashUpTransferColumn.Text = "Transfer";
            this.CashUpTransferColumn.Width = 75;
            // 
            // CashUpOtherColumn
            // 
            this.CashUpOtherColumn.Text = "Other";
            this.CashUpOtherColumn.Width = 75;
            // 
            // CashUpTotalPaymentsColumn
            // 
            this.CashUpTotalPaymentsColumn.Text = "Total Payments";
            this.CashUpTotalPaymentsColumn.Width = 75;
            // 
            // CashUpPostedPaymentsColumn
            // 
            this.CashUpPostedPaymentsColumn.Text = "Posted Payments";
            this.CashUpPostedPaymentsColumn.Width = 75;
            // 
            // CashUpGratuitiesColumn
            // 
            this.CashUpGratuitiesColumn.Text = "Gratuities";
            this.CashUpGratuitiesColumn.Width = 75;
            // 
            // CashUpPostedGratuitiesColumn
            // 
            this.CashUpPostedGratuitiesColumn.Text = "Posted Gratuities";
            this.CashUpPostedGratuitiesColumn.Width = 75;
            // 
            // CashUpBalanceColumn
            // 
            this.CashUpBalanceColumn.Text = "Balance";
            this.CashUpBalanceColumn.Width = 75;
            // 
            // CashUpCommissionColumn
            // 
            this.CashUpCommissionColumn.Text = "Commission Due";
            this.CashUpCommissionColumn.Width = 75;
            // 
            // CashUpFloatColumn
            // 
            this.CashUpFloatColumn.Text = "Float";
            this.CashUpFloatColumn.Width = 75;
            // 
            // CashUpShortOverColumn
            // 
            this.CashUpShortOverColumn.Text = "Short/Over";
            this.CashUpShortOverColumn.Width = 75;
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.Controls.Add(this.CashUpButton);
            this.ButtonPanel.Controls.Add(this.ExportButton);
            this.ButtonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ButtonPanel.Location = new System.Drawing.Point(0, 560);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(1000, 40);
            this.ButtonPanel.TabIndex = 2;
            // 
            // ExportButton
            // 
            this.ExportButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ExportButton.Location = new System.Drawing.Point(832, 8);
            this.ExportButton.Name = "ExportButton";
            this.ExportButton.Size = new System.Drawing.Size(75, 25);
            this.ExportButton.TabIndex = 0;
            this.ExportButton.Text = "Export";
            this.ExportButton.UseVisualStyleBackColor = true;
            this.ExportButton.Click += new System.EventHandler(this.ExportButton_Click);
            // 
            // CashUpButton
            // 
            this.CashUpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CashUpButton.Location = new System.Drawing.Point(913, 8);
            this.CashUpButton.Name = "CashUpButton";
            this.CashUpButton.Size = new System.Drawing.Size(75, 25);
            this.CashUpButton.TabIndex = 1;
            this.CashUpButton.Text = "Cash Up";
            this.CashUpButton.UseVisualStyleBackColor = true;
            this.CashUpButton.Click += new System.EventHandler(this.CashUpButton_Click);
            // 
            // SuhCashUp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 600);
            this.Controls.Add(this.TransactionListView);
            this.Controls.Add(this.UserCashUpsListView);
            this.Controls.Add(this.ButtonPanel);
            this.Name = "SuhCashUp";
            this.Text = "Cash Up";
            this.Load += new System.EventHandler(this.SuhCashUp_Load);
            this.ButtonPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView TransactionListView;
        private System.Windows.Forms.ColumnHeader CapturedColumn;
        private System.Windows.Forms.ColumnHeader EffectiveColumn;
        private System.Windows.Forms.ColumnHeader BankDateColumn;
        private System.Windows.Forms.ColumnHeader ReservationColumn;
        private System.Windows.Forms.ColumnHeader TableColumn;
        private System.Windows.Forms.ColumnHeader InvoiceColumn;
        private System.Windows.Forms.ColumnHeader ProductColumn;
        private System.Windows.Forms.ColumnHeader CommentsColumn;
        private System.Windows.Forms.ColumnHeader AmountColumn;
        private System.Windows.Forms.ColumnHeader ForexColumn;
        private System.Windows.Forms.ColumnHeader GuestColumn;
        private System.Windows.Forms.ColumnHeader UserColumn;
        private System.Windows.Forms.ColumnHeader OriginalUserColumn;
        private System.Windows.Forms.ListView UserCashUpsListView;
        private System.Windows.Forms.ColumnHeader CashUpUserColumn;
        private System.Windows.Forms.ColumnHeader CashUpNumberColumn;
        private System.Windows.Forms.ColumnHeader CashUpTimeColumn;
        private System.Windows.Forms.ColumnHeader CashUpRevenueColumn;
        private System.Windows.Forms.ColumnHeader CashUpExpensesColumn;
        private System.Windows.Forms.ColumnHeader CashUpRevenueExpensesColumn;
        private System.Windows.Forms.ColumnHeader CashUpPostedSalesColumn;
        private System.Windows.Forms.ColumnHeader CashUpPostedExpensesColumn;
        private System.Windows.Forms.ColumnHeader CashUpCashColumn;
        private System.Windows.Forms.ColumnHeader CashUpPayoutColumn;
        private System.Windows.Forms.ColumnHeader CashUpCashOnHandColumn;
        private System.Windows.Forms.ColumnHeader CashUpCreditCardColumn;
        private System.Windows.Forms.ColumnHeader CashUpTransferColumn;
        private System.Windows.Forms.ColumnHeader CashUpOtherColumn;
        private System.Windows.Forms.ColumnHeader CashUpTotalPaymentsColumn;
        private System.Windows.Forms.ColumnHeader CashUpPostedPaymentsColumn;
        private System.Windows.Forms.ColumnHeader CashUpGratuitiesColumn;
        private System.Windows.Forms.ColumnHeader CashUpPostedGratuitiesColumn;
        private System.Windows.Forms.ColumnHeader CashUpBalanceColumn;
        private System.Windows.Forms.ColumnHeader CashUpCommissionColumn;
        private System.Windows.Forms.ColumnHeader CashUpFloatColumn;
        private System.Windows.Forms.ColumnHeader CashUpShortOverColumn;
        private System.Windows.Forms.Panel ButtonPanel;
        private System.Windows.Forms.Button ExportButton;
        private System.Windows.Forms.Button CashUpButton;
    }
}
